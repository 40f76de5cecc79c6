using System.Windows.Controls;

namespace UiWiFi
{
    /// <summary>
    /// An IPv4 address as four octet boxes; Main reads and writes each box's Text.
    /// </summary>
    public partial class IpAddress : UserControl
    {
        public IpAddress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Font size follows the same width bands as Main: above 1200 is 18, each lower 100-wide
        /// band one point smaller, 800 or less is 13.
        /// </summary>
        public void UiUpdate(double appWidth)
        {
            double size;
            if (appWidth > 1200) size = 18;
            else if (appWidth > 1100) size = 17;
            else if (appWidth > 1000) size = 16;
            else if (appWidth > 900) size = 15;
            else if (appWidth > 800) size = 14;
            else size = 13;

            TbxIP1.FontSize = TbxIP2.FontSize = TbxIP3.FontSize = TbxIP4.FontSize = size;
            Dot1.FontSize = Dot2.FontSize = Dot3.FontSize = size;
        }
    }
}
