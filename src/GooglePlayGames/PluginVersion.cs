using System;

namespace GooglePlayGames {
    /// <summary>
    /// Version constants for the plugin. VersionInt and VersionString are kept by hand and must be
    /// changed together. MinGmsCoreVersionCode is the lowest Play services build this plugin
    /// accepts.
    /// </summary>
    public class PluginVersion {
        /// <summary>
        /// Version of this plugin. Should be incremented by 1 by every single
        /// release. All  releases for the Unity version should use an even number,
        /// and releases for native platforms should use an odd number.
        /// </summary>
        public const int VersionInt = 2321;

        /// <summary>
        /// String representation of the version. Should be just the dot-connected parts of 
        /// the int value.
        /// </summary>
        public const string VersionString = "0.9.11";

        // This is the minimum version of Google Play services that
        // is required for this build.  This is placed in the Play
        // services project's res/values/version.xml file.
        // NOTE: that upon updating this value, the AndroidManifest.xml file
        // under Assets/Plugins/Android (and under Assets/Plugins/Android/UnityTestScene)
        // will also have to be manually updated to have 
        // <uses-library android:required="false" android:name="org.apache.http.legacy" /> within the
        // <application /> tag.
        // This change is documented in https://developers.google.com/android/guides/releases#39_-_december_2016
        public const long MinGmsCoreVersionCode = 6111000L;
    }
}
