/*
 * Plain data holders passed with service notifications: which points belong to a changed category,
 * whether a file finished successfully and its name, and an object whose title already exists
 * together with a replacement title.
 */
using System;
using ServiceTool.TransferObjects;
using System.Collections.Generic;

namespace ServiceTool.Services
{
    public class AssignedCategoriesChangedEventArgs
    {
        /// <summary>
        /// Both fields start as empty instances, so readers get non-null values unless a setter
        /// assigns null.
        /// </summary>
        private List<PointTO> points = new List<PointTO>();
        private CategoryTO categoryto = new CategoryTO();

        public List<PointTO> Points
        {
            get { return points; }
            set { points = value; }
        }

        public CategoryTO Category
        {
            get { return categoryto; }
            set { categoryto = value; }
        }
    }

    public class FileCompleteEventArgs
    {
        private bool ok;
        private string filename;

        public bool Ok
        {
            get { return ok; }
            set { ok = value; }
        }

        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }
    }

    public class TitleExistsEventArgs
    {
        private object obj;
        private string new_title;

        public object Object
        {
            get { return obj; }
            set { obj = value; }
        }

        public string NewTitle
        {
            get { return new_title; }
            set { new_title = value; }
        }

        /// <summary>
        /// The object is fixed at construction; NewTitle stays null until set.
        /// </summary>
        public TitleExistsEventArgs(object obj)
        {
            this.obj = obj;
        }
    }
}
