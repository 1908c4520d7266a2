/*
 * Reads the plug-in's settings file into a BeInTouchConfig that carries only a Token. Load does
 * not catch errors, so a missing file surfaces from File.ReadAllText to the caller, and the tests
 * rely on that.
 */
using System.IO;
using Newtonsoft.Json;

namespace Plugin.BeInTouch.App.Helpers.Config
{
    public class BeInTouchConfig
    {
        public string Token { get; set; }
    }

    public static class BeInTouchConfigHelper
    {
        /// <summary>
        /// Reads Config/&lt;name&gt;.json from the folder of the plug-in's own assembly.
        /// </summary>
        public static BeInTouchConfig Load(string name)
        {
            var folder = Path.GetDirectoryName(typeof(BeInTouchConfigHelper).Assembly.Location);
            var json = File.ReadAllText(Path.Combine(folder, "Config", name + ".json"));
            return JsonConvert.DeserializeObject<BeInTouchConfig>(json);
        }
    }
}
