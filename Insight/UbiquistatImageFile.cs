using System;
using System.Drawing;
using System.IO;

namespace Insight
{
    /// <summary>
    /// An image file picked for the thermostat display: the picture to preview and check, and the
    /// file's bytes that are sent to the controller's user image file object.
    /// </summary>
    class UbiquistatImageFile
    {
        private string fileName;
        private byte[] fileBytes;
        private Image image;

        public UbiquistatImageFile(string newFileName)
        {
            fileName = newFileName;
            fileBytes = File.ReadAllBytes(fileName);
            image = Image.FromStream(new MemoryStream(fileBytes));
        }

        public Image Image
        {
            get { return image; }
        }

        public string FileName
        {
            get { return fileName; }
        }

        public byte[] FileBytes()
        {
            return fileBytes;
        }

        public override string ToString()
        {
            return "File: " + Path.GetFileName(fileName) + Environment.NewLine
                + "Size: " + image.Width + " x " + image.Height + " pixels" + Environment.NewLine
                + "Length: " + fileBytes.Length + " bytes";
        }
    }
}
