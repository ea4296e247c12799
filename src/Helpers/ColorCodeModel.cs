/*
 * Maps JSON color entries: the keys "Color" and "PictureBinary" fill Name and Image, and a list of
 * them sits under a "Table" key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WELVONOR.Helpers
{
    public class ColorCodeModel
    {
        [JsonProperty("Color")]
        public string Name { get; set; }

        [JsonProperty("PictureBinary")]
        public byte[] Image { get; set; }
    }

    public class ColorCodeResponseList
    {
        public List<ColorCodeModel> Table { get; set; }
    }
}
