/*
 * Keeps a Unity UI Text showing the localized string for a serialized text ID, drawn in the shared
 * OS font from CFont. The string is read again when the component is enabled, when ID is set and
 * when the saved language changes. Because of ExecuteInEditMode, these callbacks also run in the
 * editor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLVITIX
{
    [ExecuteInEditMode]

    public class UITextFont : MonoBehaviour
    {
        [SerializeField]
        private int m_LocalizingTextID;
        /// <summary>
        /// Holds the language index last applied, which Update compares with the saved language
        /// every frame.
        /// </summary>
        private int nLanguageType;

        private Text mText;

        public int ID
        {
            get { return m_LocalizingTextID; }
            set {
                nLanguageType = TextData.GetIDX(UserData.SAVE_DATA.LanguageType);
                m_LocalizingTextID = value;
                Refresh();
            }
        }

        public string text
        {
            get { return mText.text; }
            set { mText.text = value; }
        }
        public float WIDTH
        {
            get { return mText.preferredWidth; }
        }
        public float HEIGHT
        {
            get { return mText.preferredHeight; }
        }

        public float ALPHA
        {
            set
            {
                // Color is a struct, so it is copied, changed and written back.
                Color clr = mText.color;
                clr.a = value;
                mText.color = clr;
            }
        }

        void OnDestroy()
        {
            mText = null;
        }

        void OnEnable()
        {
            mText = base.GetComponent<Text>();
            if (mText != null && CFont.FONT != null)
            {
                mText.font = CFont.FONT;
            }
            Refresh();
        }

        public void Refresh()
        {
            // IDs of zero or below leave whatever text is already set.
            if (m_LocalizingTextID <= 0)
            {
                return;
            }

            // GetText only loads its table when that table is empty, so a language change here
            // reads from the table TextData already holds.
            mText.text = TextData.GetText(m_LocalizingTextID);
        }

        void Update()
        {
            // Puts the shared font back if the Text no longer has one.
            if (mText != null && CFont.FONT != null && mText.font == null)
            {
                mText.font = CFont.FONT;
            }

            // Refresh
            if (nLanguageType != TextData.GetIDX(UserData.SAVE_DATA.LanguageType))
            {
                nLanguageType = TextData.GetIDX(UserData.SAVE_DATA.LanguageType);
                Refresh();
            }
        }
    }
}
