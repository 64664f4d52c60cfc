namespace Advanced.Data.Resource
{
    /// <summary>
    /// The strings of Advanced.Data, read from Resources.resx beside this file.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Advanced.Data.Resource.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
