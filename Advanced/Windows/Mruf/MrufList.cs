/*
 * Keeps a most-recently-used list of file paths and stores it as numbered registry values named id
 * + "MRUF" + index through RegistryServices. On construction it reads values from index 0 up until
 * one is missing or max_items is reached, drops paths whose files no longer exist, and rewrites
 * the registry. InsertItem moves a path to the front, trims the list to max_items and rewrites
 * every value. The RegistryServices key must already be open, because its calls do nothing without
 * one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Advanced.Windows.Registry;

namespace Advanced.Windows.Mruf {

    public class MrufList {

        private int max_items;
        private RegistryServices registry_services;
        private List<string> mruf_list;
        private string id;

        public int MaxItems {
            get { return max_items; }
            set { max_items = value; }
        }

        public List<string> Items {
            get { return mruf_list; }
        }


        public MrufList(string id, RegistryServices registry_services, int max_items) {
            this.registry_services = registry_services;
            this.max_items = max_items;
            this.id = id;
            mruf_list = new List<string>();
            Initialise();
        }

        private void Initialise() {
            int index;
            bool continue_reading = true;
            // Reading stops at the first missing index, so with MRUF0 and MRUF2 present but MRUF1
            // absent, only MRUF0 is loaded.
            for (index = 0;((index < max_items) && (continue_reading != false)); index++) {
                object value = registry_services.GetValue(id + "MRUF" + Convert.ToString(index));
                if (value != null) {
                    mruf_list.Insert(index, Convert.ToString(value));
                } else {
                    continue_reading = false;
                }
            }

            RebuildList();
            UpdateRegistry();
        }

        private void RebuildList() {
            // Missing paths are collected first and removed afterwards, because removing from a
            // List inside its own foreach throws.
            IList<string> delete_list = new List<string>();
            foreach (string item in mruf_list) {
                if (File.Exists(item) == false) {
                    delete_list.Add(item);
                }
            }
            foreach (string item in delete_list) {
                mruf_list.Remove(item);
            }
        }


        private void UpdateRegistry() {
            // Every slot up to max_items is deleted before writing, so slots left from a longer
            // earlier list are cleared and the values are renumbered from 0 with no gaps.
            for (int index = 0; index < max_items; index++) {
                registry_services.DeleteValue(id + "MRUF" + Convert.ToString(index));
            }
            int counter = 0;
            foreach (string item in mruf_list) {
                registry_services.SetValue(id + "MRUF" + Convert.ToString(counter), item);
                counter++;
            }
        }

        public void InsertItem(string value) {
            // An existing entry is removed first so each path appears once; with [a, b, c],
            // inserting b gives [b, a, c].
            if (mruf_list.IndexOf(value) > -1) {
                mruf_list.Remove(value);
            }
            mruf_list.Insert(0, value);

            // Trims from the end; with max_items 3, [d, a, b, c] becomes [d, a, b].
            while (mruf_list.Count > max_items) {
                mruf_list.RemoveAt(mruf_list.Count - 1);
            }
            UpdateRegistry();
        }
    }

}
