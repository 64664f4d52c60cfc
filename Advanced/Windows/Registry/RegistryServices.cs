/*
 * Wraps one key under HKEY_CURRENT_USER, and every value call acts on that key. CreateSubKey or
 * OpenSubKey must be called first, and each one closes any key already held before replacing it.
 * Until a key is open, GetValue returns null and SetValue and DeleteValue do nothing.
 */
using Microsoft.Win32;


namespace Advanced.Windows.Registry {
    public class RegistryServices {

        private RegistryKey sub_key;

        public RegistryServices() {
        }
        // Create A Sub Key:

        public void CreateSubKey(string sub_key) {
            if (this.sub_key != null) {
                this.sub_key.Close();
            }
            this.sub_key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sub_key);
        }
        // Open A Sub Key:

        public bool OpenSubKey(string sub_key) {
            bool results = false;
            if (this.sub_key != null) {
                this.sub_key.Close();
            }
            // The true argument opens the key as writable; a missing key yields null, so the
            // method returns false and later value calls do nothing.
            this.sub_key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(sub_key, true);
            if (this.sub_key != null) {
                results = true;
            }
            return results;
        }

        // Get A Value:
        public object GetValue(string value_name) {
            object results = null;
            if (sub_key != null) {
                results = sub_key.GetValue(value_name);
            }
            return results;
        }
        // Set A Value:
        public void SetValue(string value_name, object value) {
            if (sub_key != null) {
                sub_key.SetValue(value_name, value);
            }
        }
        // Delete A Value:

        public void DeleteValue(string value_name) {
            // The value is checked first because RegistryKey.DeleteValue(name) throws when the
            // value is missing; a null result also covers the case where no key is open.
            object item_test = GetValue(value_name);
            if (item_test != null) {
                sub_key.DeleteValue(value_name);
            }
        }
    }
}
