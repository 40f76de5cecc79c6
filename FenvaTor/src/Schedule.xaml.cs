/*
 * Builds a borderless schedule window in code instead of markup. A 25-column by 9-row grid holds
 * an "ALL" corner label, hour headers 00 to 23 along row 0, day headers SUN to SAT down column 0,
 * and 168 day-by-hour cells that start as "N". Row 8 holds a combo box and two buttons. After
 * every field is assigned, a reflection pass names each control after its field and hooks any
 * method named after that field plus _MouseLeftButtonDown, so handlers are bound by naming
 * convention alone.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenvaTor
{
	public partial class Schedule : Window
	{
		/// <summary>
		/// Root of the window; every control is added to its children. Because this field is named
		/// Grid and hides the type, the code calls the attached setters as
		/// System.Windows.Controls.Grid.SetRow.
		/// </summary>
		internal Grid Grid;
		/// <summary>
		/// Sits in row 8 across columns 0 to 3 and holds exactly four items.
		/// </summary>
		internal ComboBox MDTIME;
		internal Button SchConfirmBtn;
		/// <summary>
		/// Corner label at row 0, column 0.
		/// </summary>
		internal Label SchAll;
		/// <summary>
		/// Hour header labels sit in row 0 at column hour + 1, so Sch05H lands in column 6 and
		/// Sch23H in column 24.
		/// </summary>
		internal Label Sch00H;
		internal Label Sch01H;
		internal Label Sch02H;
		internal Label Sch03H;
		internal Label Sch04H;
		internal Label Sch05H;
		internal Label Sch06H;
		internal Label Sch07H;
		internal Label Sch08H;
		internal Label Sch09H;
		internal Label Sch10H;
		internal Label Sch11H;
		internal Label Sch12H;
		internal Label Sch13H;
		internal Label Sch14H;
		internal Label Sch15H;
		internal Label Sch16H;
		internal Label Sch17H;
		internal Label Sch18H;
		internal Label Sch19H;
		internal Label Sch20H;
		internal Label Sch21H;
		internal Label Sch22H;
		internal Label Sch23H;
		/// <summary>
		/// Day header labels sit in column 0, rows 1 to 7 from Sunday to Saturday.
		/// </summary>
		internal Label SchSUN;
		internal Label SchMON;
		internal Label SchTUE;
		internal Label SchWED;
		internal Label SchTHU;
		internal Label SchFRI;
		internal Label SchSAT;
		/// <summary>
		/// Day-by-hour cells use the row of their day and column hour + 1, so SchSU00H is at (1, 1)
		/// and SchSA23H at (7, 24).
		/// </summary>
		internal Label SchSU00H;
		internal Label SchSU01H;
		internal Label SchSU02H;
		internal Label SchSU03H;
		internal Label SchSU04H;
		internal Label SchSU05H;
		internal Label SchSU06H;
		internal Label SchSU07H;
		internal Label SchSU08H;
		internal Label SchSU09H;
		internal Label SchSU10H;
		internal Label SchSU11H;
		internal Label SchSU12H;
		internal Label SchSU13H;
		internal Label SchSU14H;
		internal Label SchSU15H;
		internal Label SchSU16H;
		internal Label SchSU17H;
		internal Label SchSU18H;
		internal Label SchSU19H;
		internal Label SchSU20H;
		internal Label SchSU21H;
		internal Label SchSU22H;
		internal Label SchSU23H;
		internal Label SchMO00H;
		internal Label SchMO01H;
		internal Label SchMO02H;
		internal Label SchMO03H;
		internal Label SchMO04H;
		internal Label SchMO05H;
		internal Label SchMO06H;
		internal Label SchMO07H;
		internal Label SchMO08H;
		internal Label SchMO09H;
		internal Label SchMO10H;
		internal Label SchMO11H;
		internal Label SchMO12H;
		internal Label SchMO13H;
		internal Label SchMO14H;
		internal Label SchMO15H;
		internal Label SchMO16H;
		internal Label SchMO17H;
		internal Label SchMO18H;
		internal Label SchMO19H;
		internal Label SchMO20H;
		internal Label SchMO21H;
		internal Label SchMO22H;
		internal Label SchMO23H;
		internal Label SchTU00H;
		internal Label SchTU01H;
		internal Label SchTU02H;
		internal Label SchTU03H;
		internal Label SchTU04H;
		internal Label SchTU05H;
		internal Label SchTU06H;
		internal Label SchTU07H;
		internal Label SchTU08H;
		internal Label SchTU09H;
		internal Label SchTU10H;
		internal Label SchTU11H;
		internal Label SchTU12H;
		internal Label SchTU13H;
		internal Label SchTU14H;
		internal Label SchTU15H;
		internal Label SchTU16H;
		internal Label SchTU17H;
		internal Label SchTU18H;
		internal Label SchTU19H;
		internal Label SchTU20H;
		internal Label SchTU21H;
		internal Label SchTU22H;
		internal Label SchTU23H;
		internal Label SchWE00H;
		internal Label SchWE01H;
		internal Label SchWE02H;
		internal Label SchWE03H;
		internal Label SchWE04H;
		internal Label SchWE05H;
		internal Label SchWE06H;
		internal Label SchWE07H;
		internal Label SchWE08H;
		internal Label SchWE09H;
		internal Label SchWE10H;
		internal Label SchWE11H;
		internal Label SchWE12H;
		internal Label SchWE13H;
		internal Label SchWE14H;
		internal Label SchWE15H;
		internal Label SchWE16H;
		internal Label SchWE17H;
		internal Label SchWE18H;
		internal Label SchWE19H;
		internal Label SchWE20H;
		internal Label SchWE21H;
		internal Label SchWE22H;
		internal Label SchWE23H;
		internal Label SchTH00H;
		internal Label SchTH01H;
		internal Label SchTH02H;
		internal Label SchTH03H;
		internal Label SchTH04H;
		internal Label SchTH05H;
		internal Label SchTH06H;
		internal Label SchTH07H;
		internal Label SchTH08H;
		internal Label SchTH09H;
		internal Label SchTH10H;
		internal Label SchTH11H;
		internal Label SchTH12H;
		internal Label SchTH13H;
		internal Label SchTH14H;
		internal Label SchTH15H;
		internal Label SchTH16H;
		internal Label SchTH17H;
		internal Label SchTH18H;
		internal Label SchTH19H;
		internal Label SchTH20H;
		internal Label SchTH21H;
		internal Label SchTH22H;
		internal Label SchTH23H;
		internal Label SchFR00H;
		internal Label SchFR01H;
		internal Label SchFR02H;
		internal Label SchFR03H;
		internal Label SchFR04H;
		internal Label SchFR05H;
		internal Label SchFR06H;
		internal Label SchFR07H;
		internal Label SchFR08H;
		internal Label SchFR09H;
		internal Label SchFR10H;
		internal Label SchFR11H;
		internal Label SchFR12H;
		internal Label SchFR13H;
		internal Label SchFR14H;
		internal Label SchFR15H;
		internal Label SchFR16H;
		internal Label SchFR17H;
		internal Label SchFR18H;
		internal Label SchFR19H;
		internal Label SchFR20H;
		internal Label SchFR21H;
		internal Label SchFR22H;
		internal Label SchFR23H;
		internal Label SchSA00H;
		internal Label SchSA01H;
		internal Label SchSA02H;
		internal Label SchSA03H;
		internal Label SchSA04H;
		internal Label SchSA05H;
		internal Label SchSA06H;
		internal Label SchSA07H;
		internal Label SchSA08H;
		internal Label SchSA09H;
		internal Label SchSA10H;
		internal Label SchSA11H;
		internal Label SchSA12H;
		internal Label SchSA13H;
		internal Label SchSA14H;
		internal Label SchSA15H;
		internal Label SchSA16H;
		internal Label SchSA17H;
		internal Label SchSA18H;
		internal Label SchSA19H;
		internal Label SchSA20H;
		internal Label SchSA21H;
		internal Label SchSA22H;
		internal Label SchSA23H;

		/// <summary>
		/// Grid must be built before any CreateLabel call, since labels add themselves to it. The
		/// reflection loop must run last: a field still null at that point is skipped and gets
		/// neither a name nor a handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.Grid = new Grid();
			for (int column = 0; column < 25; column++)
			{
				this.Grid.ColumnDefinitions.Add(new ColumnDefinition());
			}
			for (int row = 0; row < 9; row++)
			{
				this.Grid.RowDefinitions.Add(new RowDefinition());
			}

			this.SchAll = this.CreateLabel(0, 0, "ALL");

			this.Sch00H = this.CreateLabel(0, 1, "00");
			this.Sch01H = this.CreateLabel(0, 2, "01");
			this.Sch02H = this.CreateLabel(0, 3, "02");
			this.Sch03H = this.CreateLabel(0, 4, "03");
			this.Sch04H = this.CreateLabel(0, 5, "04");
			this.Sch05H = this.CreateLabel(0, 6, "05");
			this.Sch06H = this.CreateLabel(0, 7, "06");
			this.Sch07H = this.CreateLabel(0, 8, "07");
			this.Sch08H = this.CreateLabel(0, 9, "08");
			this.Sch09H = this.CreateLabel(0, 10, "09");
			this.Sch10H = this.CreateLabel(0, 11, "10");
			this.Sch11H = this.CreateLabel(0, 12, "11");
			this.Sch12H = this.CreateLabel(0, 13, "12");
			this.Sch13H = this.CreateLabel(0, 14, "13");
			this.Sch14H = this.CreateLabel(0, 15, "14");
			this.Sch15H = this.CreateLabel(0, 16, "15");
			this.Sch16H = this.CreateLabel(0, 17, "16");
			this.Sch17H = this.CreateLabel(0, 18, "17");
			this.Sch18H = this.CreateLabel(0, 19, "18");
			this.Sch19H = this.CreateLabel(0, 20, "19");
			this.Sch20H = this.CreateLabel(0, 21, "20");
			this.Sch21H = this.CreateLabel(0, 22, "21");
			this.Sch22H = this.CreateLabel(0, 23, "22");
			this.Sch23H = this.CreateLabel(0, 24, "23");

			this.SchSUN = this.CreateLabel(1, 0, "SUN");
			this.SchMON = this.CreateLabel(2, 0, "MON");
			this.SchTUE = this.CreateLabel(3, 0, "TUE");
			this.SchWED = this.CreateLabel(4, 0, "WED");
			this.SchTHU = this.CreateLabel(5, 0, "THU");
			this.SchFRI = this.CreateLabel(6, 0, "FRI");
			this.SchSAT = this.CreateLabel(7, 0, "SAT");

			this.SchSU00H = this.CreateLabel(1, 1, null);
			this.SchSU01H = this.CreateLabel(1, 2, null);
			this.SchSU02H = this.CreateLabel(1, 3, null);
			this.SchSU03H = this.CreateLabel(1, 4, null);
			this.SchSU04H = this.CreateLabel(1, 5, null);
			this.SchSU05H = this.CreateLabel(1, 6, null);
			this.SchSU06H = this.CreateLabel(1, 7, null);
			this.SchSU07H = this.CreateLabel(1, 8, null);
			this.SchSU08H = this.CreateLabel(1, 9, null);
			this.SchSU09H = this.CreateLabel(1, 10, null);
			this.SchSU10H = this.CreateLabel(1, 11, null);
			this.SchSU11H = this.CreateLabel(1, 12, null);
			this.SchSU12H = this.CreateLabel(1, 13, null);
			this.SchSU13H = this.CreateLabel(1, 14, null);
			this.SchSU14H = this.CreateLabel(1, 15, null);
			this.SchSU15H = this.CreateLabel(1, 16, null);
			this.SchSU16H = this.CreateLabel(1, 17, null);
			this.SchSU17H = this.CreateLabel(1, 18, null);
			this.SchSU18H = this.CreateLabel(1, 19, null);
			this.SchSU19H = this.CreateLabel(1, 20, null);
			this.SchSU20H = this.CreateLabel(1, 21, null);
			this.SchSU21H = this.CreateLabel(1, 22, null);
			this.SchSU22H = this.CreateLabel(1, 23, null);
			this.SchSU23H = this.CreateLabel(1, 24, null);

			this.SchMO00H = this.CreateLabel(2, 1, null);
			this.SchMO01H = this.CreateLabel(2, 2, null);
			this.SchMO02H = this.CreateLabel(2, 3, null);
			this.SchMO03H = this.CreateLabel(2, 4, null);
			this.SchMO04H = this.CreateLabel(2, 5, null);
			this.SchMO05H = this.CreateLabel(2, 6, null);
			this.SchMO06H = this.CreateLabel(2, 7, null);
			this.SchMO07H = this.CreateLabel(2, 8, null);
			this.SchMO08H = this.CreateLabel(2, 9, null);
			this.SchMO09H = this.CreateLabel(2, 10, null);
			this.SchMO10H = this.CreateLabel(2, 11, null);
			this.SchMO11H = this.CreateLabel(2, 12, null);
			this.SchMO12H = this.CreateLabel(2, 13, null);
			this.SchMO13H = this.CreateLabel(2, 14, null);
			this.SchMO14H = this.CreateLabel(2, 15, null);
			this.SchMO15H = this.CreateLabel(2, 16, null);
			this.SchMO16H = this.CreateLabel(2, 17, null);
			this.SchMO17H = this.CreateLabel(2, 18, null);
			this.SchMO18H = this.CreateLabel(2, 19, null);
			this.SchMO19H = this.CreateLabel(2, 20, null);
			this.SchMO20H = this.CreateLabel(2, 21, null);
			this.SchMO21H = this.CreateLabel(2, 22, null);
			this.SchMO22H = this.CreateLabel(2, 23, null);
			this.SchMO23H = this.CreateLabel(2, 24, null);

			this.SchTU00H = this.CreateLabel(3, 1, null);
			this.SchTU01H = this.CreateLabel(3, 2, null);
			this.SchTU02H = this.CreateLabel(3, 3, null);
			this.SchTU03H = this.CreateLabel(3, 4, null);
			this.SchTU04H = this.CreateLabel(3, 5, null);
			this.SchTU05H = this.CreateLabel(3, 6, null);
			this.SchTU06H = this.CreateLabel(3, 7, null);
			this.SchTU07H = this.CreateLabel(3, 8, null);
			this.SchTU08H = this.CreateLabel(3, 9, null);
			this.SchTU09H = this.CreateLabel(3, 10, null);
			this.SchTU10H = this.CreateLabel(3, 11, null);
			this.SchTU11H = this.CreateLabel(3, 12, null);
			this.SchTU12H = this.CreateLabel(3, 13, null);
			this.SchTU13H = this.CreateLabel(3, 14, null);
			this.SchTU14H = this.CreateLabel(3, 15, null);
			this.SchTU15H = this.CreateLabel(3, 16, null);
			this.SchTU16H = this.CreateLabel(3, 17, null);
			this.SchTU17H = this.CreateLabel(3, 18, null);
			this.SchTU18H = this.CreateLabel(3, 19, null);
			this.SchTU19H = this.CreateLabel(3, 20, null);
			this.SchTU20H = this.CreateLabel(3, 21, null);
			this.SchTU21H = this.CreateLabel(3, 22, null);
			this.SchTU22H = this.CreateLabel(3, 23, null);
			this.SchTU23H = this.CreateLabel(3, 24, null);

			this.SchWE00H = this.CreateLabel(4, 1, null);
			this.SchWE01H = this.CreateLabel(4, 2, null);
			this.SchWE02H = this.CreateLabel(4, 3, null);
			this.SchWE03H = this.CreateLabel(4, 4, null);
			this.SchWE04H = this.CreateLabel(4, 5, null);
			this.SchWE05H = this.CreateLabel(4, 6, null);
			this.SchWE06H = this.CreateLabel(4, 7, null);
			this.SchWE07H = this.CreateLabel(4, 8, null);
			this.SchWE08H = this.CreateLabel(4, 9, null);
			this.SchWE09H = this.CreateLabel(4, 10, null);
			this.SchWE10H = this.CreateLabel(4, 11, null);
			this.SchWE11H = this.CreateLabel(4, 12, null);
			this.SchWE12H = this.CreateLabel(4, 13, null);
			this.SchWE13H = this.CreateLabel(4, 14, null);
			this.SchWE14H = this.CreateLabel(4, 15, null);
			this.SchWE15H = this.CreateLabel(4, 16, null);
			this.SchWE16H = this.CreateLabel(4, 17, null);
			this.SchWE17H = this.CreateLabel(4, 18, null);
			this.SchWE18H = this.CreateLabel(4, 19, null);
			this.SchWE19H = this.CreateLabel(4, 20, null);
			this.SchWE20H = this.CreateLabel(4, 21, null);
			this.SchWE21H = this.CreateLabel(4, 22, null);
			this.SchWE22H = this.CreateLabel(4, 23, null);
			this.SchWE23H = this.CreateLabel(4, 24, null);

			this.SchTH00H = this.CreateLabel(5, 1, null);
			this.SchTH01H = this.CreateLabel(5, 2, null);
			this.SchTH02H = this.CreateLabel(5, 3, null);
			this.SchTH03H = this.CreateLabel(5, 4, null);
			this.SchTH04H = this.CreateLabel(5, 5, null);
			this.SchTH05H = this.CreateLabel(5, 6, null);
			this.SchTH06H = this.CreateLabel(5, 7, null);
			this.SchTH07H = this.CreateLabel(5, 8, null);
			this.SchTH08H = this.CreateLabel(5, 9, null);
			this.SchTH09H = this.CreateLabel(5, 10, null);
			this.SchTH10H = this.CreateLabel(5, 11, null);
			this.SchTH11H = this.CreateLabel(5, 12, null);
			this.SchTH12H = this.CreateLabel(5, 13, null);
			this.SchTH13H = this.CreateLabel(5, 14, null);
			this.SchTH14H = this.CreateLabel(5, 15, null);
			this.SchTH15H = this.CreateLabel(5, 16, null);
			this.SchTH16H = this.CreateLabel(5, 17, null);
			this.SchTH17H = this.CreateLabel(5, 18, null);
			this.SchTH18H = this.CreateLabel(5, 19, null);
			this.SchTH19H = this.CreateLabel(5, 20, null);
			this.SchTH20H = this.CreateLabel(5, 21, null);
			this.SchTH21H = this.CreateLabel(5, 22, null);
			this.SchTH22H = this.CreateLabel(5, 23, null);
			this.SchTH23H = this.CreateLabel(5, 24, null);

			this.SchFR00H = this.CreateLabel(6, 1, null);
			this.SchFR01H = this.CreateLabel(6, 2, null);
			this.SchFR02H = this.CreateLabel(6, 3, null);
			this.SchFR03H = this.CreateLabel(6, 4, null);
			this.SchFR04H = this.CreateLabel(6, 5, null);
			this.SchFR05H = this.CreateLabel(6, 6, null);
			this.SchFR06H = this.CreateLabel(6, 7, null);
			this.SchFR07H = this.CreateLabel(6, 8, null);
			this.SchFR08H = this.CreateLabel(6, 9, null);
			this.SchFR09H = this.CreateLabel(6, 10, null);
			this.SchFR10H = this.CreateLabel(6, 11, null);
			this.SchFR11H = this.CreateLabel(6, 12, null);
			this.SchFR12H = this.CreateLabel(6, 13, null);
			this.SchFR13H = this.CreateLabel(6, 14, null);
			this.SchFR14H = this.CreateLabel(6, 15, null);
			this.SchFR15H = this.CreateLabel(6, 16, null);
			this.SchFR16H = this.CreateLabel(6, 17, null);
			this.SchFR17H = this.CreateLabel(6, 18, null);
			this.SchFR18H = this.CreateLabel(6, 19, null);
			this.SchFR19H = this.CreateLabel(6, 20, null);
			this.SchFR20H = this.CreateLabel(6, 21, null);
			this.SchFR21H = this.CreateLabel(6, 22, null);
			this.SchFR22H = this.CreateLabel(6, 23, null);
			this.SchFR23H = this.CreateLabel(6, 24, null);

			this.SchSA00H = this.CreateLabel(7, 1, null);
			this.SchSA01H = this.CreateLabel(7, 2, null);
			this.SchSA02H = this.CreateLabel(7, 3, null);
			this.SchSA03H = this.CreateLabel(7, 4, null);
			this.SchSA04H = this.CreateLabel(7, 5, null);
			this.SchSA05H = this.CreateLabel(7, 6, null);
			this.SchSA06H = this.CreateLabel(7, 7, null);
			this.SchSA07H = this.CreateLabel(7, 8, null);
			this.SchSA08H = this.CreateLabel(7, 9, null);
			this.SchSA09H = this.CreateLabel(7, 10, null);
			this.SchSA10H = this.CreateLabel(7, 11, null);
			this.SchSA11H = this.CreateLabel(7, 12, null);
			this.SchSA12H = this.CreateLabel(7, 13, null);
			this.SchSA13H = this.CreateLabel(7, 14, null);
			this.SchSA14H = this.CreateLabel(7, 15, null);
			this.SchSA15H = this.CreateLabel(7, 16, null);
			this.SchSA16H = this.CreateLabel(7, 17, null);
			this.SchSA17H = this.CreateLabel(7, 18, null);
			this.SchSA18H = this.CreateLabel(7, 19, null);
			this.SchSA19H = this.CreateLabel(7, 20, null);
			this.SchSA20H = this.CreateLabel(7, 21, null);
			this.SchSA21H = this.CreateLabel(7, 22, null);
			this.SchSA22H = this.CreateLabel(7, 23, null);
			this.SchSA23H = this.CreateLabel(7, 24, null);

			this.MDTIME = new ComboBox();
			System.Windows.Controls.Grid.SetRow(this.MDTIME, 8);
			System.Windows.Controls.Grid.SetColumn(this.MDTIME, 0);
			System.Windows.Controls.Grid.SetColumnSpan(this.MDTIME, 4);
			this.Grid.Children.Add(this.MDTIME);

			this.SchConfirmBtn = new Button();
			System.Windows.Controls.Grid.SetRow(this.SchConfirmBtn, 8);
			System.Windows.Controls.Grid.SetColumn(this.SchConfirmBtn, 21);
			System.Windows.Controls.Grid.SetColumnSpan(this.SchConfirmBtn, 4);
			this.Grid.Children.Add(this.SchConfirmBtn);

			// MDTIME item i is post-record time i (0 to 3); the captions come from the string
			// dictionary merged after this method.
			for (int i = 0; i < 4; i++)
			{
				ComboBoxItem item = new ComboBoxItem();
				item.SetResourceReference(ContentControl.ContentProperty, "MDTimeItem" + i);
				this.MDTIME.Items.Add(item);
			}
			this.SchConfirmBtn.SetResourceReference(ContentControl.ContentProperty, "ConfirmContent");
			this.SchConfirmBtn.Click += this.SchConfirmBtn_Click;

			// The close button has no field; its click tells the main window to close this one.
			Button closeButton = new Button();
			closeButton.SetResourceReference(ContentControl.ContentProperty, "CloseContent");
			closeButton.Click += this.Button_Click;
			System.Windows.Controls.Grid.SetRow(closeButton, 8);
			System.Windows.Controls.Grid.SetColumn(closeButton, 16);
			System.Windows.Controls.Grid.SetColumnSpan(closeButton, 4);
			this.Grid.Children.Add(closeButton);

			// As markup would: each control gets its field name (the header handlers read .Name),
			// and each label its <name>_MouseLeftButtonDown handler.
			foreach (System.Reflection.FieldInfo field in typeof(Schedule).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
			{
				FrameworkElement element = field.GetValue(this) as FrameworkElement;
				if (element == null) continue;
				element.Name = field.Name;
				System.Reflection.MethodInfo handler = typeof(Schedule).GetMethod(field.Name + "_MouseLeftButtonDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				if (handler != null)
					element.MouseLeftButtonDown += (System.Windows.Input.MouseButtonEventHandler)System.Delegate.CreateDelegate(typeof(System.Windows.Input.MouseButtonEventHandler), this, handler);
			}

			// A borderless 660 x 430 window, the size the main window centres it by.
			this.Width = 660;
			this.Height = 430;
			this.WindowStyle = WindowStyle.None;
			this.ResizeMode = ResizeMode.NoResize;
			this.Loaded += this.Window_Loaded;

			this.Content = this.Grid;
		}

		/// <summary>
		/// Places a centered label in the given cell of Grid and adds it to Grid's children, so
		/// Grid must already exist when this is called. A null content makes one of the 168
		/// day-by-hour cells.
		/// </summary>
		private Label CreateLabel(int row, int column, string content)
		{
			// Row and column are not checked; values outside 0 to 8 and 0 to 24 are clamped by
			// Grid into the last row or column.
			Label label = new Label();
			// A header label keeps its state ("", N, M or C) in Content, so its caption is a
			// separate text above it; a day-by-hour cell starts as "N".
			label.Content = content == null ? "N" : "";
			label.HorizontalContentAlignment = HorizontalAlignment.Center;
			// Header state text is pushed to the bottom so it stays clear of the caption drawn at
			// the top of the same cell.
			label.VerticalContentAlignment = content == null ? VerticalAlignment.Center : VerticalAlignment.Bottom;
			if (content != null)
			{
				// For a header, the caption is a separate element in the same cell, so changing
				// the label's Content never erases the day or hour name.
				TextBlock caption = new TextBlock();
				caption.Text = content;
				caption.HorizontalAlignment = HorizontalAlignment.Center;
				// Clicks pass through the caption to the label underneath, which owns the mouse
				// handler.
				caption.IsHitTestVisible = false;
				System.Windows.Controls.Grid.SetRow(caption, row);
				System.Windows.Controls.Grid.SetColumn(caption, column);
				this.Grid.Children.Add(caption);
			}
			System.Windows.Controls.Grid.SetRow(label, row);
			System.Windows.Controls.Grid.SetColumn(label, column);
			// The label is added after its caption, so it is later in the children and sits above
			// it in z-order.
			this.Grid.Children.Add(label);
			return label;
		}
	}
}
