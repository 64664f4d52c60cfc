/*
 * Holds a named version as major and minor numbers and formats it as major.minor; for example
 * Major 2 and Minor 10 give "2.10". VisibleStateFileTO carries one of these.
 */
namespace ServiceTool.TransferObjects
{
    public class VersionTO
    {
        private string name;
        private int major;
        private int minor;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public int Major
        {
            get
            {
                return major;
            }
            set
            {
                major = value;
            }
        }

        public int Minor
        {
            get
            {
                return minor;
            }
            set
            {
                minor = value;
            }
        }

        /// <summary>
        /// Sets both numbers to zero, as the fields would be anyway; a fresh instance prints "0.0"
        /// and has a null Name.
        /// </summary>
        public VersionTO()
        {
            major = 0;
            minor = 0;
        }

        public override string ToString()
        {
            return major.ToString() + "." + minor.ToString();
        }
    }
}
