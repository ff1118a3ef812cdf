using System;
using UnityEngine;

namespace SOLVITIX
{
    public class CFont : MonoBehaviour
    {
        private static Font mFont = null;

        public static Font FONT
        {
            get
            {
                if (mFont == null) Init();
                return mFont;
            }
        }

        public static void Init()
        {
            // Destroys the previous dynamic font so a repeated Init does not leave it behind.
            if (mFont != null) UnityEngine.Object.Destroy(mFont);

            mFont = null;

            string[] names = Font.GetOSInstalledFontNames();

            for (int i = 0; i < names.Length; ++i)
            {
                string lower = names[i].ToLower();

                // Takes the first OS font, in list order, whose lowercased name contains one of
                // these. The font is created from its installed name at size 16.
                if (lower.IndexOf("droid sans") >= 0 ||
                    lower.IndexOf("sans-serif") >= 0 ||
                    lower.IndexOf("noto") >= 0)
                {
                    mFont = Font.CreateDynamicFontFromOSFont(names[i], 16);
                    return;
                }
            }

            // Arial is used when no name matches.
            mFont = Font.CreateDynamicFontFromOSFont("Arial", 16);
        }
    }
}
