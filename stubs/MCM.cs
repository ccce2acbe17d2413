// Stand-in for MCM (Mod Configuration Menu v4): Settings.cs's attributes and saved global settings.
using System;
using System.IO;
using Newtonsoft.Json;

namespace MCM.Abstractions.Attributes
{
    public abstract class SettingPropertyAttribute : Attribute
    {
        public bool RequireRestart { get; set; }
        public int Order { get; set; }
        public string HintText { get; set; }
    }

    public sealed class SettingPropertyGroupAttribute : Attribute
    {
        /// <summary>
        /// Constructor arguments of these attributes are dropped here; MCM stores them to build its
        /// menu.
        /// </summary>
        public SettingPropertyGroupAttribute(string groupName) { }
        public int GroupOrder { get; set; }
    }
}

namespace MCM.Abstractions.Attributes.v2
{
    public sealed class SettingPropertyBoolAttribute : SettingPropertyAttribute
    {
        public SettingPropertyBoolAttribute(string displayName) { }
    }

    public sealed class SettingPropertyIntegerAttribute : SettingPropertyAttribute
    {
        public SettingPropertyIntegerAttribute(string displayName, int minValue, int maxValue, string valueFormat) { }
    }

    public sealed class SettingPropertyFloatingIntegerAttribute : SettingPropertyAttribute
    {
        public SettingPropertyFloatingIntegerAttribute(string displayName, float minValue, float maxValue, string valueFormat) { }
    }
}

namespace MCM.Abstractions.Settings.Base.Global
{
    public abstract class GlobalSettings<T> where T : GlobalSettings<T>, new()
    {
        private static T instance;

        public abstract string Id { get; }
        public abstract string DisplayName { get; }
        public abstract string FolderName { get; }
        public abstract string FormatType { get; }

        // One T for the program's life, filled from the file it was saved in, where there is one.
        public static T Instance => instance ??= Load();

        private static T Load()
        {
            var settings = new T();
            // Read relative to the working directory here; MCM keeps its files under the game's
            // user configuration folder.
            var path = Path.Combine("ModSettings", settings.FolderName, $"{settings.Id}.{settings.FormatType}");
            if (File.Exists(path))
            {
                JsonConvert.PopulateObject(File.ReadAllText(path), settings);
            }
            return settings;
        }
    }

    public abstract class AttributeGlobalSettings<T> : GlobalSettings<T> where T : GlobalSettings<T>, new()
    {
    }
}
