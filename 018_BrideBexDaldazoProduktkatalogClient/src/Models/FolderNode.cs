using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace BrideBex.Daldazo.Produktkatalog.Client.Models
{
    /// <summary>
    /// One level of the catalogue: a folder whose options are its subfolders and whose files are a
    /// product's parts.
    /// </summary>
    public class FolderNode
    {
        public string Id { get; set; }
        public string Header { get; set; }
        public string InfoText { get; set; }
        public string Image { get; set; }
        public string Logo { get; set; }
        public IEnumerable<Option> Options { get; set; } = new List<Option>();
        public IEnumerable<FileModel> Files { get; set; } = new List<FileModel>();

        /// <summary>
        /// The Id of the option chosen in this level's drop-down.
        /// </summary>
        public string SelectedOption { get; set; }

        /// <summary>
        /// The node's identity in the drop-down chain.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public FolderNode ParentNode { get; set; }
        public BitmapImage BitmapImage { get; set; }
    }
}
