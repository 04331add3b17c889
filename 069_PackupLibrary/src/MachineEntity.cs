/*
 * Holds a machine's directory, model and name-config base, and derives its localized names from
 * that base through PathLib on every read.
 */
#nullable enable
namespace Packup.Library {
    public class MachineEntity {

        public string? DirectoryName { get; set; }

        public string? DisplayName { get => PathLib.GetLocalString(MachineNameConfigBase); }

        public string? EnName { get => GetConfigName("en:"); }

        public string? ZhName { get => GetConfigName("zh:"); }

        public string? MachineModel { get; set; }

        public string? MachineNameConfigBase { get; set; }

        public string GetConfigName(string culture) {
            string retString = "";
            // Any exception from the lookup is swallowed, so a failed lookup returns an empty
            // string rather than throwing.
            try {
                retString = PathLib.GetLocalString(MachineNameConfigBase!, culture);
            } catch { }
            return retString;
        }
    }
}
