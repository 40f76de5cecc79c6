/*
 * Shows a searchable list of recording names taken from .avi files in a folder, and reports the
 * user's choices to whoever handles cbDataOut. loadfiles builds the shared files list, newest
 * first, and fills fList. The search box then filters that same list by prefix as the user types.
 * PreviewKeyDown limits which keys reach the box and records whether the last key was Backspace or
 * Delete, so that TextChanged knows not to auto-insert the timestamp separators. Mouse presses,
 * double-clicks and the exit button each raise cbDataOut with a State code and text, and
 * double-click and exit also hide the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Runtime.Remoting.Messaging;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using Microsoft.WindowsAPICodePack.Shell;



namespace UiLocal
{
    /// <summary>
    /// FilesList.xaml 的交互逻辑
    /// </summary>
    public partial class FilesList : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised directly with a null sender, so a handler must be attached before any item is
        /// clicked or Exit is pressed.
        /// </summary>
        public event EventHandler cbDataOut = null;
        /// <summary>
        /// Set by PreviewKeyDown before the text changes; while it is BackSpace or Delete,
        /// TextChanged does not append a separator.
        /// </summary>
        protected internal KeyBoard key_status = KeyBoard.Idle;
        /// <summary>
        /// Stays null until loadfiles runs, and TextChanged does nothing while it is null;
        /// afterwards it is the full list that searches filter.
        /// </summary>
        protected internal List<string> files = null;
        /// <summary>
        /// Taken from the ptr argument of loadfiles.
        /// </summary>
        protected internal IntPtr Hwnd = (IntPtr)0x0;

        /// <summary>
        /// Writes to an attached debugger with a fixed prefix and a line break.
        /// </summary>
        protected internal static void OutPrintString(string str)
        {
            Debugger.Log(0, null, "#### [ListFiles] " + str + "\r\n");
        }

        public FilesList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Rebuilds the list for folderPath and hands back the same List object that the files
        /// field holds, not a copy.
        /// </summary>
        public void loadfiles(string folderPath, System.IntPtr ptr, out List<string> arr)
        {
            SrhTxt.Text = "";
            UpdateDefaultStyle();

            Hwnd = ptr;
            string[] formats = { "yy-MM-dd_HH-mm-ss" };

            // Old entries are dropped so that a reload never mixes items from two folders.
            if (fList.Items.Count > 0)
            {
                fList.Items.Clear();
                fList.Items.Refresh();
            }

            files = new List<string>();

            List<string> TempFiles = new List<string>();
            List<string> TempFiles2 = new List<string>();

            DirectoryInfo dir = new DirectoryInfo(folderPath);
            // Keeps .avi or .AVI files whose first 17 characters parse exactly as
            // yy-MM-dd_HH-mm-ss, for example 24-01-31_12-30-45; shorter names are rejected before
            // Substring could throw.
            foreach (var f in dir.GetFiles().Where(r => {
                if (r.Extension == ".avi" || r.Extension == ".AVI") {
                    if (r.Name.Length > 16) {
                        DateTime dt;
                        return DateTime.TryParseExact(r.Name.Substring(0, 17), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
                    }
                }
                return false;
            }))
            {
                // Stores the bare name; later code adds ".avi" back when it needs a path.
                files.Add(f.Name.Replace(".avi","").Replace(".AVI",""));
            }

            // Names exactly 17 long are bare timestamps; 22- or 26-long names carry a suffix after
            // position 17, and names of any other length are dropped by the Clear below.
            TempFiles = files.Where(s => s.Length == 17).ToList();
            TempFiles2 = files.Where(s => s.Length == 22 || s.Length == 26).ToList();

            if (files.Count > 0) {
                files.Clear();
            }

            if (TempFiles2.Count > 0) {
                files.Clear();
                // Suffixed names are ordered by the four characters at 18 to 21, descending, then
                // by timestamp, descending.
                files = TempFiles2.OrderByDescending(x => x.Substring(18, 4)).ThenByDescending(y => y.Substring(0, 17)).ToList();
            }

            if (TempFiles.Count > 0) {
                // Ascending timestamp sort followed by Reverse gives newest first; the
                // yy-MM-dd_HH-mm-ss layout sorts correctly as text within one century.
                TempFiles.Sort((o1, o2) => { return o1.Substring(0, 17).CompareTo(o2.Substring(0, 17)); });
                TempFiles.Reverse();

                files.AddRange(TempFiles);
                TempFiles.Clear();

                if (TempFiles2.Count > 0) {
                    // When both groups exist, the merged list is re-sorted on the timestamp alone,
                    // newest first, so the suffix ordering from above no longer leads.
                    files.Sort((o1, o2) => { return o1.Substring(0, 17).CompareTo(o2.Substring(0, 17)); });
                    files.Reverse();
                }
            }

            if (TempFiles2.Count > 0) {
                TempFiles2.Clear();
            }

            // Entries whose file is empty are removed; if the size can't be read, the entry is
            // kept.
            files.RemoveAll(file =>
           {
               try
               {
                   FileInfo fileInfo = new FileInfo(folderPath + "\\" + file + ".avi");
                   return fileInfo.Length == 0;
               }
               catch (Exception)
               {
                   return false;
               }
            });

            foreach (var f in files)
            {
                fList.Items.Add(new FilesData() { ItemText = f });
            }

            arr = files;
        }
        private void SrhTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skips filtering before the first load and while the control is hidden.
            if (files == null || Visibility == System.Windows.Visibility.Hidden) {
                return;
            }

            TextBox txt = (TextBox)sender;
            OutPrintString(txt.Text);

            // Removes a separator typed inside a two-digit field, cutting the text back to that
            // field. For example, "24-1_" (length 5) has "1_" at 3, so it becomes "24-" + "1" =
            // "24-1". Setting Text raises this handler again with the new value.
            if (txt.Text.Length >= 2 && txt.Text.Length <= 3) {
                if (txt.Text.Substring(0, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 2).Replace("-","");
                } else if (txt.Text.Substring(0,2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 2).Replace("_", "");
                }
            } else if(txt.Text.Length >= 5 && txt.Text.Length <= 6) {
                if (txt.Text.Substring(0, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 2).Replace("-", "");
                } else if (txt.Text.Substring(0, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 2).Replace("_", "");
                } else if (txt.Text.Substring(3, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 3) + txt.Text.Substring(3,2).Replace("-", "");
                } else if(txt.Text.Substring(3,2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 3) + txt.Text.Substring(3, 2).Replace("_", "");
                }
            } else if(txt.Text.Length >= 8 && txt.Text.Length <= 9) {
                if (txt.Text.Substring(0, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 2).Replace("-", "");
                } else if (txt.Text.Substring(0, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 2).Replace("_", "");
                } else if (txt.Text.Substring(3, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 3) + txt.Text.Substring(3, 2).Replace("-", "");
                } else if (txt.Text.Substring(3, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 3) + txt.Text.Substring(3, 2).Replace("_", "");
                } else if (txt.Text.Substring(6, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 6) + txt.Text.Substring(6, 2).Replace("-", "");
                } else if (txt.Text.Substring(6, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 6) + txt.Text.Substring(6, 2).Replace("_", "");
                }
            } else if(txt.Text.Length >= 11 && txt.Text.Length <= 12) {
                if (txt.Text.Substring(0, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 2).Replace("-", "");
                } else if (txt.Text.Substring(0, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 2).Replace("_", "");
                } else if (txt.Text.Substring(3, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 3) + txt.Text.Substring(3, 2).Replace("-", "");
                } else if (txt.Text.Substring(3, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 3) + txt.Text.Substring(3, 2).Replace("_", "");
                } else if (txt.Text.Substring(6, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 6) + txt.Text.Substring(6, 2).Replace("-", "");
                } else if (txt.Text.Substring(6, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 6) + txt.Text.Substring(6, 2).Replace("_", "");
                } else if (txt.Text.Substring(9, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 9) + txt.Text.Substring(9, 2).Replace("-", "");
                } else if (txt.Text.Substring(9, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 9) + txt.Text.Substring(9, 2).Replace("_", "");
                }
            } else if(txt.Text.Length >= 14 && txt.Text.Length <= 15) {
                if (txt.Text.Substring(0, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 2).Replace("-", "");
                } else if (txt.Text.Substring(0, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 2).Replace("_", "");
                } else if (txt.Text.Substring(3, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 3) + txt.Text.Substring(3, 2).Replace("-", "");
                } else if (txt.Text.Substring(3, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 3) + txt.Text.Substring(3, 2).Replace("_", "");
                } else if (txt.Text.Substring(6, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 6) + txt.Text.Substring(6, 2).Replace("-", "");
                } else if (txt.Text.Substring(6, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 6) + txt.Text.Substring(6, 2).Replace("_", "");
                } else if (txt.Text.Substring(9, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 9) + txt.Text.Substring(9, 2).Replace("-", "");
                } else if (txt.Text.Substring(9, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 9) + txt.Text.Substring(9, 2).Replace("_", "");
                } else if (txt.Text.Substring(12, 2).Contains("-")) {
                    SrhTxt.Text = txt.Text.Substring(0, 12) + txt.Text.Substring(12, 2).Replace("-", "");
                } else if (txt.Text.Substring(12, 2).Contains("_")) {
                    SrhTxt.Text = txt.Text.Substring(0, 12) + txt.Text.Substring(12, 2).Replace("_", "");
                }
            }

            // A prefix match: each name's first txt.Text.Length characters are compared with the
            // typed text. Empty text matches every name.
            string[] arr = files.Where(s => string.Compare(txt.Text, 0, s, 0, txt.Text.Length) == 0).ToArray();

            if (fList.Items.Count > 0) {
                fList.Items.Clear();
                fList.Items.Refresh();
            }

            if (arr.Length > 0) {
                foreach (var f in arr) {
                    fList.Items.Add( new FilesData() { ItemText = f } );
                }
            }

            // Auto-fills the separators of the name layout after each field: "-" after year,
            // month, hour and minute, "_" after day and after the full timestamp, and "-" at 22
            // inside the suffix. Appending re-enters this handler one character longer, which is
            // not in the list, so it doesn't repeat. The caret is moved to the end.
            if (key_status == KeyBoard.Idle) {
                if (txt.Text.Length == 2 || txt.Text.Length == 5 || txt.Text.Length== 11 || txt.Text.Length== 14 || txt.Text.Length== 22) {
                    txt.Text += "-";
                    txt.Focus();
                    txt.Select(txt.Text.Length, 0);
                } else if (txt.Text.Length == 8 || txt.Text.Length == 17) {
                    txt.Text += "_";
                    txt.Focus();
                    txt.Select(txt.Text.Length, 0);
                }            
            }
        }
        private void SrhTxt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Allows only digits, minus, shifts, editing keys, Left, Right and End; everything
            // else is marked handled so it never reaches the box.
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.Key >= Key.D0 && e.Key <= Key.D9)
                || e.Key == Key.Delete || e.Key == Key.Back || e.Key == Key.Left || e.Key == Key.Right
                || e.Key == Key.OemMinus || e.Key == Key.Subtract || e.Key == Key.LeftShift
                || e.Key == Key.RightShift || e.Key == Key.End)
            {
                if (e.Key == Key.Back) {
                    key_status = KeyBoard.BackSpace;
                } else if (e.Key == Key.Delete) {
                    key_status = KeyBoard.Delete;
                } else {
                    key_status = KeyBoard.Idle;
                }
                e.Handled = false;
            }
            else
            {
                key_status = KeyBoard.Idle;
                e.Handled = true;
            }
        }
        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The item content is the FilesData added by loadfiles or by the search filter.
            FilesData f = (FilesData)(sender as ListViewItem).Content;

            // Hidden before raising the event, so TextChanged is ignored while the control is not
            // shown.
            Visibility = System.Windows.Visibility.Hidden;

            PAGE_CMD_INFO cmdInfo = new PAGE_CMD_INFO();
            cmdInfo.code = State.cbFlstDoubleClick;
            cmdInfo.data = f.ItemText;
            cbDataOut(null, new LoPageEventArgs() { PlayInfo = cmdInfo });
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Fires on every left press, including each press of a double-click, before the
            // double-click event.
            FilesData f = (FilesData)(sender as ListViewItem).Content;

            PAGE_CMD_INFO cmdInfo = new PAGE_CMD_INFO();
            cmdInfo.code = State.cbMouseLeftDn;
            cmdInfo.data = f.ItemText;
            cbDataOut(null, new LoPageEventArgs() { PlayInfo = cmdInfo });
        }

        /// <summary>
        /// Row item for fList; ItemText is the name without extension and is sent as the event
        /// data.
        /// </summary>
        protected internal class FilesData {
            public string ItemText { get; set; }
        }

        /// <summary>
        /// Last key class seen by PreviewKeyDown; only Idle lets TextChanged insert separators.
        /// </summary>
        protected internal enum KeyBoard { Idle, BackSpace, Delete }

        /// <summary>
        /// Hides the list and reports cbFilelistExit with empty data.
        /// </summary>
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Visibility = System.Windows.Visibility.Hidden;
            PAGE_CMD_INFO cmdInfo = new PAGE_CMD_INFO();
            cmdInfo.code = State.cbFilelistExit;
            cmdInfo.data = "";
            cbDataOut(null, new LoPageEventArgs() { PlayInfo = cmdInfo });
        }
    }
}
