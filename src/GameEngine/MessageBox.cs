/*
 * Static Show overloads open the shared MessageBox window and fill its title, text and button,
 * defaulting to an INFO title and an OK button; the mail button appears only on request. SendMail
 * opens a mailto link to the support address with the configured subject and the current message
 * text as body.
 */
using System;
using UnityEngine;

namespace GameEngine
{
    public class MessageBox : BaseWindow
    {
        [SerializeField]
        private UILabel Title;
        [SerializeField]
        private UILabel Text;
        [SerializeField]
        private UILabel Button;
        [SerializeField] 
        private GameObject Mail;
        [SerializeField]
        private string SupportMailSubject;

        public static void Show(string text, bool showMail = false)
        {
            Show("INFO", text, "OK", showMail);
        }

        public static void Show(string title, string text, bool showMail = false)
        {
            Show(title, text, "OK", showMail);
        }

        public static void Show(string title, string text, string button, bool showMail = false)
        {
            MessageBox window = UI.ShowWindow<MessageBox>("MessageBox", true);
            window.Title.text = title;
            window.Text.text = text;
            window.Button.text = button;
            window.Mail.SetActive(showMail);
        }

        public void SendMail()
        {
            const string mailAdress = "support@company.example";
            var subject = EscapeURL(SupportMailSubject);
            var body = EscapeURL(Text.text);
            Application.OpenURL("mailto:" + mailAdress + "?subject=" + subject + "&body=" + body);
        }


        /// <summary>
        /// Removes the three NGUI colour tags the message text may contain, then URL-escapes the
        /// rest. The plus signs that escaping produces for spaces become %20, which mail clients
        /// read as spaces.
        /// </summary>
        private string EscapeURL(string url)
        {
            return WWW.EscapeURL(url.Replace("[99ff00]", string.Empty).Replace("[-]", string.Empty).Replace("[ff0000]", string.Empty)).Replace("+", "%20");
        }
    }
}
