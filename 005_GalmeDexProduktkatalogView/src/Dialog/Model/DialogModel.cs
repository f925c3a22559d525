/*
 * Data for one dialog: its type, texts, optional link, and the callbacks that the dialog view
 * runs.
 */
using System;

namespace GalmeDex.Produktkatalog.View.Dialog.Model
{
    public enum DialogModelType
    {
        INFO,
        WARNING,
        ERROR,
        FATAL,
        SUCCESS,
        BLOCKING
    }

    public class DialogModel
    {
        public DialogModelType Type { get; set; } = DialogModelType.INFO;

        public string Title { get; set; }

        public string Description { get; set; }

        public string Link { get; set; }

        public string LinkTag { get; set; }

        /// <summary>
        /// A null OkPressed or CancelPressed hides that button; Closed runs after either button's
        /// callback.
        /// </summary>
        public Action OkPressed;

        public Action CancelPressed;

        public Action Closed;

        public DialogModel(DialogModelType type)
        {
            Type = type;
        }
    }
}
