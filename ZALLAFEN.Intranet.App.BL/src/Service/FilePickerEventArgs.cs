/*
 * Carries a picked file to event handlers as bytes plus an optional name and path. The
 * constructors chain, each adding one value, and the settable properties let handlers fill in the
 * rest.
 */
using System;

namespace ZALLAFEN.Intranet.App.BL.Service
{
    public class FilePickerEventArgs : EventArgs
    {
        public byte[] FileByte { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }

        public FilePickerEventArgs()
        {
        }

        public FilePickerEventArgs(byte[] fileByte)
        {
            FileByte = fileByte;
        }

        public FilePickerEventArgs(byte[] fileByte, string fileName)
            : this(fileByte)
        {
            FileName = fileName;
        }

        public FilePickerEventArgs(byte[] fileByte, string fileName, string filePath)
            : this(fileByte, fileName)
        {
            FilePath = filePath;
        }
    }
}
