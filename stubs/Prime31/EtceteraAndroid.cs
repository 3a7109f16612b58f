// Stand-in for the Prime31 Etcetera Android plug-in (the phone's native dialogs and share sheet):
// it prints what the phone would show and keeps a record of it.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static readonly List<string> shown = new List<string>();
        public static int progressHidden;

        public static void showAlert(string title, string message, string positiveButton)
        {
            shown.Add(title + ": " + message);
            Debug.Log("[alert] " + title + ": " + message + " [" + positiveButton + "]");
        }

        public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string fullPathToImage)
        {
            shown.Add(subject + ": " + text);
            Debug.Log("[share] " + subject + ": " + text.Replace("\n", " ").Trim());
        }

        public static void hideProgressDialog()
        {
            progressHidden++;
        }
    }
}
