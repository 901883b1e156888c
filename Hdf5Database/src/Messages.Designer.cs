using System.Resources;

namespace Hdf5Database
{
    /// <summary>
    /// The messages of the file search (Messages.resx).
    /// </summary>
    internal class Messages
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Hdf5Database.Messages", typeof(Messages).Assembly);
                return resourceMan;
            }
        }

        internal static string CouldNotParseFile { get { return ResourceManager.GetString("CouldNotParseFile"); } }
        internal static string CouldNotOpenDirectory { get { return ResourceManager.GetString("CouldNotOpenDirectory"); } }
        internal static string DirectoryNotExists { get { return ResourceManager.GetString("DirectoryNotExists"); } }
        internal static string NoFileSelected { get { return ResourceManager.GetString("NoFileSelected"); } }
    }
}
