/*
 * Shows a download progress panel with two percentage lines and passes the user's Cancel or Okay
 * choice back to a main window via WM_COPYDATA. ShowDialog must run first: it copies the window
 * handle, language and size into the control's own gObj and loads the string dictionary that the
 * later calls read. UiPercentageUpdate is then called repeatedly with positions from the caller.
 * Each call rebuilds both labels, and once the end is reached or no start name is given, it swaps
 * the Cancel button for the Okay button. MouseMove shows Cancel only while the pointer is over its
 * area.
 */
using System;
using PrilaVia;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace EvsaVan
{
    /// <summary>
    /// RmDnLoad.xaml の相互作用ロジック
    /// </summary>
    public partial class RmDnLoad : UserControl
    {
        /// <summary>
        /// Holds the handle, language, size and string dictionary set up by ShowDialog; the
        /// dictionary created in the constructor is kept for the control's lifetime and only its
        /// Source changes.
        /// </summary>
        RMPB_OBJ gObj = new RMPB_OBJ();

        public RmDnLoad()
        {
            this.InitializeComponent();
            gObj.dict = new ResourceDictionary();
        }

        public void ShowDialog(RMPB_OBJ i)
        {
            this.Visibility = Visibility.Visible;

            // Only these four values are copied and the caller's object is not kept, so later
            // positions arrive through UiPercentageUpdate's argument instead.
            gObj.MainHandle = i.MainHandle;
            gObj.Language = i.Language;
            gObj.w = i.w;
            gObj.h = i.h;
            // Okay stays hidden until UiPercentageUpdate detects completion, and the mouse-move
            // handler checks this to decide whether Cancel may appear.
            RmDnLoadOkayBtn.Visibility = Visibility.Hidden;     // okayボタン非表示

            // Exactly "US" selects the English strings; any other language value, including null,
            // selects the .ja dictionary.
            if (string.Compare(gObj.Language, "US") == 0)
                gObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                gObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);

            this.Resources.MergedDictionaries.Add(gObj.dict);

            TitleHead.Content = gObj.dict["RmDnFileHead"].ToString();
            Txt1.Content = gObj.dict["RmDnText1Content"].ToString();
            Txt2.Content = gObj.dict["RmDnText2Content"].ToString();

            // デフォルトパーセンテージ表示
            if (string.Compare(gObj.Language, "US") == 0)
            {
                // The spacing differs by language so the number lines up after labels of different
                // length; both lines start at 00%.
                Txt1.Content += "               00%";
                Txt2.Content += "       00%";
            }
            else
            {
                Txt1.Content += "     00%";
                Txt2.Content += "         00%";
            }
        }

        public void UiPercentageUpdate(RMPB_OBJ o)
        {
            // Only Hidden stops updates; a Collapsed control would still be rewritten.
            if (this.Visibility == Visibility.Hidden) return;

            // Labels are reset from the dictionary on every call so the percentage suffix replaces
            // the previous one instead of being appended again.
            Txt1.Content = gObj.dict["RmDnText1Content"].ToString();
            Txt2.Content = gObj.dict["RmDnText2Content"].ToString();

            // プログレスバーが0～99%の範囲で表示しているとき
            if (string.Compare(gObj.Language, "US") == 0)
            {
                // Progress is the share of the span from DnStartPos to DnEndPos times 100. For
                // example, start 10, end 30 and now 15 give 500 / 20 = 25, shown as 25%. Now 11
                // gives 5, padded to 05%, and any result above 100 is shown as 100%.
                if ((((o.DnNowPos - o.DnStartPos) * 100) / (o.DnEndPos - o.DnStartPos)) <= 100)
                    // 1桁のときは先頭に0付加
                    Txt1.Content += "               " + (((o.DnNowPos - o.DnStartPos) * 100) / (o.DnEndPos - o.DnStartPos)).ToString().PadLeft(2, '0') + "%";
                else
                    Txt1.Content += "               100%";

                // The second line gets a percentage only while wH264NowPos lies inside the
                // start-to-end span and a start name exists, using the same formula as the first
                // line.
                if (o.wH264NowPos >= o.DnStartPos && o.wH264NowPos <= o.DnEndPos && !string.IsNullOrEmpty(o.DnStartfName))
                    // 1桁のときは先頭に0付加
                    Txt2.Content += "       " + (((o.wH264NowPos - o.DnStartPos) * 100) / (o.DnEndPos - o.DnStartPos)).ToString().PadLeft(2, '0') + "%";
                else
                {
                    // An empty start name counts as finished: both lines show 100% and Okay
                    // replaces Cancel. If a name exists but wH264NowPos lags behind DnNowPos
                    // without passing the end, the line shows 00%; otherwise it keeps only its
                    // label.
                    if (string.IsNullOrEmpty(o.DnStartfName))
                    {
                        // wH264が無く、$DnStartFileNameが空のとき
                        // 100%表示する
                        Txt1.Content = gObj.dict["RmDnText1Content"].ToString();
                        Txt1.Content += "               100%";
                        Txt2.Content += "       100%";

                        // キャンセルボタン非表示・okayボタン表示
                        RmDnloadCancelBtn.Visibility = Visibility.Hidden;
                        RmDnLoadOkayBtn.Visibility = Visibility.Visible;
                    }
                    else if (o.DnNowPos > o.wH264NowPos && !(o.wH264NowPos > o.DnEndPos))
                        // どちらも更新しつつあり、現在のダウンロードファイルより進んでなくて、最終ファイルを越えていないとき
                        Txt2.Content += "       00%";
                    ;
                }
            }
            else
            {
                // Same calculation and branches as the English case; only the spacing before the
                // number differs.
                if ((((o.DnNowPos - o.DnStartPos) * 100) / (o.DnEndPos - o.DnStartPos)) <= 100)
                    // 1桁のときは先頭に0付加
                    Txt1.Content += "     " + (((o.DnNowPos - o.DnStartPos) * 100) / (o.DnEndPos - o.DnStartPos)).ToString().PadLeft(2, '0') + "%";
                else
                    Txt1.Content += "     100%";

                if (o.wH264NowPos >= o.DnStartPos && o.wH264NowPos <= o.DnEndPos && !string.IsNullOrEmpty(o.DnStartfName))
                    // 1桁のときは先頭に0付加
                    Txt2.Content += "         " + (((o.wH264NowPos - o.DnStartPos) * 100) / (o.DnEndPos - o.DnStartPos)).ToString().PadLeft(2, '0') + "%";
                else
                {
                    if (string.IsNullOrEmpty(o.DnStartfName))
                    {
                        // wH264が無く、$DnStartFileNameが空のとき
                        // 100%表示する
                        Txt1.Content = gObj.dict["RmDnText1Content"].ToString();
                        Txt1.Content += "   100%";
                        Txt2.Content += "       100%";

                        // キャンセルボタン非表示・okayボタン表示
                        RmDnloadCancelBtn.Visibility = Visibility.Hidden;
                        RmDnLoadOkayBtn.Visibility = Visibility.Visible;
                    }
                    else if (o.DnNowPos > o.wH264NowPos && !(o.wH264NowPos > o.DnEndPos))
                        // どちらも更新しつつあり、現在のダウンロードファイルより進んでなくて、最終ファイルを越えていないとき
                        Txt2.Content += "       00%";
                    ;
                }
            }

            // ダウンロードが終わったとき
            if ((o.wH264NowPos - o.DnStartPos) == (o.DnEndPos - o.DnStartPos))
            {
                // Completion means wH264NowPos equals DnEndPos. The first line is forced to 100%
                // even if its own position lags, while the second line is not reset here and keeps
                // what was computed above.
                Txt1.Content = gObj.dict["RmDnText1Content"].ToString();

                if (string.Compare(gObj.Language, "US") == 0)
                    Txt1.Content += "               100%";
                else
                    Txt1.Content += "   100%";

                // キャンセルボタン非表示・okayボタン表示
                RmDnloadCancelBtn.Visibility = Visibility.Hidden;
                RmDnLoadOkayBtn.Visibility = Visibility.Visible;

                return;
            }
        }

        private void RmDnloadCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // The panel is hidden before notifying the main window. The message carries an empty
            // COPYDATASTRUCT, so only the 0x0BB80000 parameter sets it apart from the Okay
            // message, which uses 0x0BB00000.
            this.Visibility = Visibility.Hidden;

            COPYDATASTRUCT pMsg = new COPYDATASTRUCT();
            Win.SendMessage(gObj.MainHandle, Win.WM_COPYDATA, 0x0BB80000u, ref pMsg);
        }

        private void UserControl_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Cancel is visible only while the pointer is inside a rectangle scaled from the
            // stored size. For w = 612 the X range is 72 to 144, and for h = 383 the Y range runs
            // from about 87.3 to 114.5. Outside it, or once Okay is shown, Cancel is hidden.
            Point mousePos = e.GetPosition(this);

            // ウィンドウ内に#DnloadCancelBtnが有るとき
            if ((mousePos.X > (double)(gObj.w * (72 / 204.0 / 3.0))) && (mousePos.X < (double)(gObj.w * (72 / 204.0 * 2.0 / 3.0))) &&
                (mousePos.Y > (double)(gObj.h * (120 / 383.0 * 32 / 44.0))) && (mousePos.Y < (double)(gObj.h * (120 / 383.0 * 42 / 44.0))))
            {
                // Okayボタン非表示のとき
                if (RmDnLoadOkayBtn.Visibility == Visibility.Hidden)
                    RmDnloadCancelBtn.Visibility = Visibility.Visible;      // Cancelボタン表示
                else RmDnloadCancelBtn.Visibility = Visibility.Hidden;

                return;
            }

            RmDnloadCancelBtn.Visibility = Visibility.Hidden;
        }

        private void RmDnLoadOkayBtn_Click(object sender, RoutedEventArgs e)
        {
            // Hides the panel and sends the same empty payload as Cancel, but with 0x0BB00000.
            this.Visibility = Visibility.Hidden;

            COPYDATASTRUCT pMsg = new COPYDATASTRUCT();
            Win.SendMessage(gObj.MainHandle, Win.WM_COPYDATA, 0x0BB00000u, ref pMsg);
        }
    }
}
