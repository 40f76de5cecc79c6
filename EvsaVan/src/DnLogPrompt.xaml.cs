/*
 * A WPF user control that appears when ShowError is called, loads its text from a string resource
 * dictionary chosen by language code, and hides itself again when its completion button is
 * clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;




namespace EvsaVan
{
  /// <summary>
  /// DnLogPrompt.xaml の相互作用ロジック
  /// </summary>
  public partial class DnLogPrompt : System.Windows.Controls.UserControl
  {


    public DnLogPrompt()
    {
      InitializeComponent();
    }

    /// <summary>
    /// GarbageコレクタによるDispose
    /// </summary>
    public void Dispose()
    {
      // コレクタを強制的に実行するメソッド
      GC.Collect();

      // デストラクタを除外指示
      GC.SuppressFinalize(this);
    }

    public void ShowError(string strLanguage)
    {
      // 画面表示
      Visibility = Visibility.Visible;

      // Guard Resouce.StringRes
      System.Windows.ResourceDictionary rDic = new ResourceDictionary();
      // Only the exact code "US" selects StringRes.xaml; any other value, null included, loads the
      // Japanese StringRes.ja.xaml.
      if (String.Compare(strLanguage, "US") == 0)
        rDic.Source = new System.Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
      else
        rDic.Source = new System.Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);

      // Each call merges one more dictionary, and in WPF the most recently merged one wins key
      // lookups.
      this.Resources.MergedDictionaries.Add(rDic);
	  }




        /// <summary>
        /// Hidden rather than Collapsed, so the control keeps its layout space.
        /// </summary>
        private void DnLogCompletedBtn_Click(object sender, RoutedEventArgs e)
    {
      // 画面消去
      Visibility = Visibility.Hidden;
    }



  }
}
