/*
 * Holds what a dialog displays and the callbacks it runs: OkPressed and CancelPressed on their
 * buttons, and Closed after either. The constructor sets the dialog's kind.
 */
using System;

namespace BrideBex.Daldazo.Produktkatalog.View.Dialog.Model
{
    public enum DialogModelType
    {
        INFO,
        WARNING,
        ERROR,
        FATAL,
        SUCCESS,
        BLOCKING,
    }

    public class DialogModel
    {
        public DialogModelType Type { get; set; } = DialogModelType.INFO;

        public Action OkPressed = null;

        public Action CancelPressed = null;

        public Action Closed = null;

        public string Title { get; set; }

        public string Description { get; set; }

        public DialogModel(DialogModelType type)
        {
            Type = type;
        }
    }
}
