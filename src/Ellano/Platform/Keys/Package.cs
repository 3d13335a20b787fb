/*
 * Holds a class path and a library name, and converts them to and from one comma-separated string
 * with the class path first.
 */
using System;

namespace Ellano.Platform.Keys
{
    public class Package
    {
        public Package(string classPath, string library)
        {
            ClassPath = classPath;
            Library = library;
        }

        /// <summary>
        /// Only the first two comma parts are read: "A.B,Lib" gives ClassPath "A.B" and Library
        /// "Lib", while "A.B" leaves Library null.
        /// </summary>
        public Package(string package)
        {
            string [] classPath=package.Split(',');
            ClassPath = classPath[0];
            if (classPath.Length>1)
                Library = classPath[1];
        }
        
        public string ClassPath { get; set; }
        public string Library { get; set; }
        
        public override string ToString()
        {
            // A null Library still adds the comma, so ClassPath "A.B" becomes "A.B,".
            return ClassPath + "," + Library;
        }
    }
}
