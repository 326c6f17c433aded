// Build-time generator of the client's resources, whose art is not in the repository: reads the keys and types that
// Properties/Resources.Designer.cs and the forms' designer code ask for, and writes .resources files holding blank
// placeholders (grey bitmaps, a blank icon, silent WAV sounds, image lists with the right number of images, empty
// strings), and blank PNG files for the images that the device manager reads by manifest name (GetBitMapImage).
// usage: mono PlaceholderResources.exe <src folder> <output folder>
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public static class PlaceholderResources
{
    /// <summary>
    /// Prefixes every output .resources name, such as
    /// &lt;Namespace&gt;.Properties.Resources.resources or
    /// &lt;Namespace&gt;.&lt;FormType&gt;.resources.
    /// </summary>
    const string Namespace = "FenvoBex.TruNav.Client";
    /// <summary>
    /// Edge length in pixels of every placeholder bitmap, icon and image-list image.
    /// </summary>
    const int ImageSize = 16;

    public static int Main(string[] args)
    {
        // With fewer than two arguments this throws IndexOutOfRangeException before anything is
        // written.
        string src = args[0], output = args[1];
        Directory.CreateDirectory(output);
        WriteProjectResources(Path.Combine(src, "Properties", "Resources.Designer.cs"), Path.Combine(output, Namespace + ".Properties.Resources.resources"));

        // Captures X from new ComponentResourceManager(typeof(X)). Only a file's first match is
        // used, so each such source file gives one .resources file.
        var componentResource = new Regex(@"ComponentResourceManager\(typeof\s*\((\w+)\)\)");
        // Each GetBitMapImage("name") gives a blank PNG at Images/name. A name used in several
        // files is simply written again.
        var manifestImage = new Regex(@"GetBitMapImage\(""([^""]+)""\)");
        Directory.CreateDirectory(Path.Combine(output, "Images"));
        foreach (var file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
        {
            string code = File.ReadAllText(file);
            foreach (Match image in manifestImage.Matches(code))
            {
                using (var stream = File.Create(Path.Combine(output, "Images", image.Groups[1].Value)))
                {
                    BlankBitmap().Save(stream, ImageFormat.Png);
                }
            }
            var match = componentResource.Match(code);
            if (match.Success)
            {
                WriteComponentResources(code, Path.Combine(output, Namespace + "." + match.Groups[1].Value + ".resources"));
            }
        }
        return 0;
    }

    static void WriteProjectResources(string designerFile, string resourcesFile)
    {
        // Group 1 is the property type and group 4 the key. Only the type decides what is written;
        // the Get method in group 3 does not.
        var property = new Regex(@"internal static ([\w\.]+) (\w+) \{\s*get \{\s*(?:object obj = )?(?:return )?ResourceManager\.Get(Object|String|Stream)\(""(\w+)""");
        using (var writer = new ResourceWriter(resourcesFile))
        {
            foreach (Match match in property.Matches(File.ReadAllText(designerFile)))
            {
                string type = match.Groups[1].Value, key = match.Groups[4].Value;
                // Types are matched by suffix, so both System.Drawing.Bitmap and Bitmap count.
                if (type.EndsWith("Bitmap"))
                {
                    writer.AddResource(key, BlankBitmap());
                }
                else if (type.EndsWith("Icon"))
                {
                    writer.AddResource(key, BlankIcon());
                }
                else if (type == "string")
                {
                    writer.AddResource(key, string.Empty);
                }
                else
                {
                    // Any other type, such as a stream property, gets a short silent WAV wrapped
                    // in a MemoryStream.
                    writer.AddResource(key, new MemoryStream(SilentWav()));
                }
            }
        }
    }

    static void WriteComponentResources(string code, string resourcesFile)
    {
        // Matches casts such as ((System.Drawing.Icon)(resources.GetObject("$this.Icon"))), with
        // or without the inner parenthesis. Group 1 is the cast type and group 2 the key.
        var getObject = new Regex(@"\(\s*([\w\.]+)\s*\)\s*\(?\s*resources\.GetObject\(""([^""]+)""\)");
        var getString = new Regex(@"resources\.GetString\(""([^""]+)""\)");
        using (var writer = new ResourceWriter(resourcesFile))
        {
            // Both loops share this set, so a key written by either GetObject or GetString is
            // skipped later. This matters because ResourceWriter rejects a duplicate name with
            // ArgumentException.
            var keys = new HashSet<string>();
            foreach (Match match in getObject.Matches(code))
            {
                string type = match.Groups[1].Value, key = match.Groups[2].Value;
                if (!keys.Add(key))
                {
                    continue;
                }
                if (type.EndsWith("ImageListStreamer"))
                {
                    // Key "imageList1.ImageStream" gives list name "imageList1". A key with no dot
                    // makes Substring throw.
                    string imageList = key.Substring(0, key.LastIndexOf('.'));
                    // Added as ready-made serialized bytes tagged with ImageListStreamer's type
                    // name, so the writer never serializes anything itself.
                    writer.AddResourceData(key, typeof(ImageListStreamer).AssemblyQualifiedName, ImageListStreamerBytes(ImageCount(code, imageList)));
                }
                else if (type.EndsWith("Icon"))
                {
                    writer.AddResource(key, BlankIcon());
                }
                else
                {
                    // Anything else, such as an Image or Bitmap cast, gets the grey bitmap.
                    writer.AddResource(key, BlankBitmap());
                }
            }
            foreach (Match match in getString.Matches(code))
            {
                if (keys.Add(match.Groups[1].Value))
                {
                    writer.AddResource(match.Groups[1].Value, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// The designer names every image of a list once: Images.SetKeyName(index, name).
    /// </summary>
    static int ImageCount(string code, string imageList)
    {
        // The name is escaped because its characters are matched literally. Indexes 0, 1 and 4
        // give a count of 5, and no SetKeyName call gives 0.
        var setKeyName = new Regex(Regex.Escape(imageList) + @"\.Images\.SetKeyName\((\d+),");
        var indexes = setKeyName.Matches(code).Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList();
        return indexes.Count == 0 ? 0 : indexes.Max() + 1;
    }

    static Bitmap BlankBitmap()
    {
        // Each call returns a new bitmap cleared to grey.
        var bitmap = new Bitmap(ImageSize, ImageSize);
        using (var graphics = Graphics.FromImage(bitmap))
        {
            graphics.Clear(Color.Gray);
        }
        return bitmap;
    }

    static Icon BlankIcon()
    {
        // An .ico file holding one 16x16 32-bit image.
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        // pixels is 16*16*4 = 1024 bytes of colour. mask is the 1-bit AND mask, 16 rows of 4
        // padded bytes, so 64 bytes.
        int pixels = ImageSize * ImageSize * 4, mask = ImageSize * 4;
        // ICO header: reserved 0, type 1 (icon), one image.
        writer.Write((short)0); writer.Write((short)1); writer.Write((short)1);
        writer.Write((byte)ImageSize); writer.Write((byte)ImageSize); writer.Write((byte)0); writer.Write((byte)0);
        // The directory entry gives the image data size, 40 + 1024 + 64 = 1128, and its offset 22,
        // just past the 6-byte header and the 16-byte entry.
        writer.Write((short)1); writer.Write((short)32); writer.Write(40 + pixels + mask); writer.Write(22);
        // BITMAPINFOHEADER: the height is doubled to 32 because an icon image stacks the colour
        // rows and the mask rows.
        writer.Write(40); writer.Write(ImageSize); writer.Write(ImageSize * 2); writer.Write((short)1); writer.Write((short)32);
        writer.Write(0); writer.Write(pixels + mask); writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0);
        for (int i = 0; i < ImageSize * ImageSize; i++)
        {
            writer.Write(unchecked((int)0xFF808080));
        }
        // An all-zero AND mask leaves every pixel opaque.
        writer.Write(new byte[mask]);
        // The stream is rewound so Icon reads from the first header byte.
        stream.Position = 0;
        return new Icon(stream);
    }

    /// <summary>
    /// A tenth of a second of silence, 8 kHz mono 8-bit PCM.
    /// </summary>
    static byte[] SilentWav()
    {
        const int samples = 800;
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        // The RIFF size is 36 + 800 = 836: "WAVE", the 24-byte fmt chunk, the 8-byte data header,
        // then the samples.
        writer.Write(Encoding.ASCII.GetBytes("RIFF")); writer.Write(36 + samples); writer.Write(Encoding.ASCII.GetBytes("WAVE"));
        writer.Write(Encoding.ASCII.GetBytes("fmt ")); writer.Write(16); writer.Write((short)1); writer.Write((short)1);
        // The byte rate equals the 8000 Hz sample rate because each sample is one byte on one
        // channel, which also makes the block align 1.
        writer.Write(8000); writer.Write(8000); writer.Write((short)1); writer.Write((short)8);
        writer.Write(Encoding.ASCII.GetBytes("data")); writer.Write(samples);
        // In 8-bit PCM the unsigned value 128 is the zero level, so every sample is silent.
        writer.Write(Enumerable.Repeat((byte)128, samples).ToArray());
        return stream.ToArray();
    }

    /// <summary>
    /// Mono cannot serialize an ImageListStreamer, so its serialized form is written here: the
    /// "Data" member holds "MSFt" and a run-length encoded image list (a 28-byte header with the
    /// image count and size, then one bitmap holding the images four to a row).
    /// </summary>
    static byte[] ImageListStreamerBytes(int count)
    {
        var list = new MemoryStream();
        var writer = new BinaryWriter(list);
        writer.Write((short)0x4c49); writer.Write((short)0x101);
        writer.Write((short)count); writer.Write((short)Math.Max(count, 4)); writer.Write((short)4);
        writer.Write((short)ImageSize); writer.Write((short)ImageSize);
        writer.Write(-1); writer.Write((short)0);
        writer.Write(new byte[8]);
        // Four images per row, rounded up, with at least one row. Six images give 2 rows and a
        // 64x32 strip; zero images still give one 64x16 row.
        int rows = Math.Max(1, (count + 3) / 4);
        using (var strip = new Bitmap(ImageSize * 4, ImageSize * rows, PixelFormat.Format24bppRgb))
        {
            using (var graphics = Graphics.FromImage(strip))
            {
                graphics.Clear(Color.Gray);
            }
            // The BMP file follows the 28-byte header directly in the same stream.
            strip.Save(list, ImageFormat.Bmp);
        }

        var data = new MemoryStream();
        data.Write(Encoding.ASCII.GetBytes("MSFt"), 0, 4);
        // Every byte is written as a run of length 1, so the encoded data is twice the list's size
        // plus the 4-byte marker.
        foreach (byte b in list.ToArray())
        {
            data.WriteByte(1);
            data.WriteByte(b);
        }

        var formatted = new MemoryStream();
        // BinaryFormatter records the type set in GetObjectData, so these bytes deserialize as an
        // ImageListStreamer, not as this class.
        new BinaryFormatter().Serialize(formatted, new SerializedImageListStreamer(data.ToArray()));
        return formatted.ToArray();
    }

    /// <summary>
    /// Exists only to carry the encoded bytes through BinaryFormatter under ImageListStreamer's
    /// name.
    /// </summary>
    [Serializable]
    class SerializedImageListStreamer : ISerializable
    {
        readonly byte[] _data;

        public SerializedImageListStreamer(byte[] data)
        {
            _data = data;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.SetType(typeof(ImageListStreamer));
            // "Data" is the member name ImageListStreamer's serialized form carries.
            info.AddValue("Data", _data);
        }
    }
}
