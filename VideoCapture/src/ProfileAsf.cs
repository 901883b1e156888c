using System;

namespace VideoCapture
{
    /// <summary>
    /// A system profile of the ASF writer: its GUID and the name the user chooses it by.
    /// </summary>
    public class ProfileAsf
    {
        public ProfileAsf(Guid guid, string name)
        {
            Guid = guid;
            Name = name;
        }

        public Guid Guid { get; private set; }

        public string Name { get; private set; }
    }
}
