// Stand-in for ExifLib, which no package registry serves: only the members that
// CoreProvider.GetLatLongFromImage calls, handing the reading on to MetadataExtractor.
using System.Collections.Generic;
using System.Linq;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace ExifLib
{
    /// <summary>
    /// EXIF tags by their number; the GPS tags live in the GPS directory, the others in the Exif
    /// SubIFD.
    /// </summary>
    public enum ExifTags
    {
        GPSLatitudeRef = 1,
        GPSLatitude = 2,
        GPSLongitudeRef = 3,
        GPSLongitude = 4,
        DateTimeDigitized = 0x9004
    }

    /// <summary>
    /// Reads the EXIF metadata of one image file. The constructor throws when the file cannot be
    /// read as an image.
    /// </summary>
    public class ExifReader
    {
        private readonly IReadOnlyList<Directory> directories;

        public ExifReader(string fileName)
        {
            directories = ImageMetadataReader.ReadMetadata(fileName);
        }

        /// <summary>
        /// Gives the tag's value and true, or default and false when the image lacks the tag.
        /// Rational components are given as double[], anything else as string.
        /// </summary>
        public bool GetTagValue<T>(ExifTags tag, out T result)
        {
            result = default(T);
            int tagType = (int)tag;
            Directory directory = tag.ToString().StartsWith("GPS")
                ? directories.OfType<GpsDirectory>().FirstOrDefault(d => d.ContainsTag(tagType))
                : (Directory)directories.OfType<ExifSubIfdDirectory>().FirstOrDefault(d => d.ContainsTag(tagType));
            if (directory == null)
            {
                return false;
            }
            object value = typeof(T) == typeof(double[])
                ? (object)directory.GetRationalArray(tagType).Select(r => r.ToDouble()).ToArray()
                : directory.GetString(tagType);
            result = (T)value;
            return true;
        }
    }
}
