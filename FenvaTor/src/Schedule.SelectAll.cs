/*
 * Cycles the SchAll control of the Schedule window through three text states and copies the new
 * state into every hour cell of the weekly grid. A left click first passes the current text of
 * SchAll to ResetSch_DayHour. It then picks the next state: "N" or an empty string becomes "M",
 * "M" becomes "C", and anything else becomes "N". That letter is written to SchAll and to all 168
 * cells, one for each day code SU, MO, TU, WE, TH, FR, SA and each hour 00 to 23. Every cell is
 * overwritten, so any single-cell choices made before the click are replaced.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace FenvaTor
{
	/// <summary>
	/// Schedule.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class Schedule : Window
	{
		//------------------------------------------------
		//	Schedule 모두 선택 버튼				SchAll_MouseLeftButtonDown
		//------------------------------------------------
		private void SchAll_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// ResetSch_DayHour receives the letter as it was before this click, not the one chosen
			// below, because SchAll.Content is only changed inside the branches. Content must be
			// non-null here, since ToString is called on it before any test runs.
			ResetSch_DayHour("SchAll", SchAll.Content.ToString());

			// The empty-string test puts a blank control in the same case as "N", so a button with
			// no text starts the cycle at "M". For example, with text "N", CompareTo returns 0,
			// the first test is true and the whole grid turns to "M".
			if (SchAll.Content.ToString().CompareTo("N") == 0 || String.IsNullOrEmpty(SchAll.Content.ToString()) == true)
			{
				//------------------------------------------------
				//	모두 선택			SchAll
				//------------------------------------------------
				SchAll.Content = "M";

				// C# chained assignment runs right to left: SchSU23H is set first and each earlier
				// cell in the chain receives the same "M" string. All 24 cells of the SU row end
				// up with identical content.
				SchSU00H.Content = SchSU01H.Content = SchSU02H.Content = SchSU03H.Content = SchSU04H.Content = SchSU05H.Content = SchSU06H.Content = SchSU07H.Content = SchSU08H.Content = SchSU09H.Content = SchSU10H.Content = SchSU11H.Content
							= SchSU12H.Content = SchSU13H.Content = SchSU14H.Content = SchSU15H.Content = SchSU16H.Content = SchSU17H.Content = SchSU18H.Content = SchSU19H.Content = SchSU20H.Content = SchSU21H.Content = SchSU22H.Content = SchSU23H.Content = "M";

				// The MO row follows the same pattern, hours 00 to 23. Keeping every row in this
				// one layout lets a change to a state letter be repeated across all seven rows
				// without missing one.
				SchMO00H.Content = SchMO01H.Content = SchMO02H.Content = SchMO03H.Content = SchMO04H.Content = SchMO05H.Content = SchMO06H.Content = SchMO07H.Content = SchMO08H.Content = SchMO09H.Content = SchMO10H.Content = SchMO11H.Content
							= SchMO12H.Content = SchMO13H.Content = SchMO14H.Content = SchMO15H.Content = SchMO16H.Content = SchMO17H.Content = SchMO18H.Content = SchMO19H.Content = SchMO20H.Content = SchMO21H.Content = SchMO22H.Content = SchMO23H.Content = "M";

				// If a cell name were left out of any chain, that cell would keep its old letter
				// and the grid would no longer match SchAll.
				SchTU00H.Content = SchTU01H.Content = SchTU02H.Content = SchTU03H.Content = SchTU04H.Content = SchTU05H.Content = SchTU06H.Content = SchTU07H.Content = SchTU08H.Content = SchTU09H.Content = SchTU10H.Content = SchTU11H.Content
							= SchTU12H.Content = SchTU13H.Content = SchTU14H.Content = SchTU15H.Content = SchTU16H.Content = SchTU17H.Content = SchTU18H.Content = SchTU19H.Content = SchTU20H.Content = SchTU21H.Content = SchTU22H.Content = SchTU23H.Content = "M";

				// Each chain lists hours 00 through 23 with no gaps, so one branch writes 7 × 24 =
				// 168 cells plus SchAll itself.
				SchWE00H.Content = SchWE01H.Content = SchWE02H.Content = SchWE03H.Content = SchWE04H.Content = SchWE05H.Content = SchWE06H.Content = SchWE07H.Content = SchWE08H.Content = SchWE09H.Content = SchWE10H.Content = SchWE11H.Content
							= SchWE12H.Content = SchWE13H.Content = SchWE14H.Content = SchWE15H.Content = SchWE16H.Content = SchWE17H.Content = SchWE18H.Content = SchWE19H.Content = SchWE20H.Content = SchWE21H.Content = SchWE22H.Content = SchWE23H.Content = "M";

				// The TH row gets the same "M" as the rows above; the row order has no effect on
				// the result because no row reads another.
				SchTH00H.Content = SchTH01H.Content = SchTH02H.Content = SchTH03H.Content = SchTH04H.Content = SchTH05H.Content = SchTH06H.Content = SchTH07H.Content = SchTH08H.Content = SchTH09H.Content = SchTH10H.Content = SchTH11H.Content
							= SchTH12H.Content = SchTH13H.Content = SchTH14H.Content = SchTH15H.Content = SchTH16H.Content = SchTH17H.Content = SchTH18H.Content = SchTH19H.Content = SchTH20H.Content = SchTH21H.Content = SchTH22H.Content = SchTH23H.Content = "M";

				// The FR row is set to "M" in the same way.
				SchFR00H.Content = SchFR01H.Content = SchFR02H.Content = SchFR03H.Content = SchFR04H.Content = SchFR05H.Content = SchFR06H.Content = SchFR07H.Content = SchFR08H.Content = SchFR09H.Content = SchFR10H.Content = SchFR11H.Content
							= SchFR12H.Content = SchFR13H.Content = SchFR14H.Content = SchFR15H.Content = SchFR16H.Content = SchFR17H.Content = SchFR18H.Content = SchFR19H.Content = SchFR20H.Content = SchFR21H.Content = SchFR22H.Content = SchFR23H.Content = "M";

				// The SA row is the last of the seven. After it, SchAll and every cell hold "M",
				// so the next click takes the "M" branch below.
				SchSA00H.Content = SchSA01H.Content = SchSA02H.Content = SchSA03H.Content = SchSA04H.Content = SchSA05H.Content = SchSA06H.Content = SchSA07H.Content = SchSA08H.Content = SchSA09H.Content = SchSA10H.Content = SchSA11H.Content
							= SchSA12H.Content = SchSA13H.Content = SchSA14H.Content = SchSA15H.Content = SchSA16H.Content = SchSA17H.Content = SchSA18H.Content = SchSA19H.Content = SchSA20H.Content = SchSA21H.Content = SchSA22H.Content = SchSA23H.Content = "M";
			}
			else if (SchAll.Content.ToString().CompareTo("M") == 0)
			{
				//------------------------------------------------
				//	선택 해제		M
				//------------------------------------------------
				SchAll.Content = "C";

				// Reached only when SchAll held exactly "M" before the click. The SU row is
				// switched to "C" together with SchAll, so the grid and the button always change
				// in step.
				SchSU00H.Content = SchSU01H.Content = SchSU02H.Content = SchSU03H.Content = SchSU04H.Content = SchSU05H.Content = SchSU06H.Content = SchSU07H.Content = SchSU08H.Content = SchSU09H.Content = SchSU10H.Content = SchSU11H.Content
							= SchSU12H.Content = SchSU13H.Content = SchSU14H.Content = SchSU15H.Content = SchSU16H.Content = SchSU17H.Content = SchSU18H.Content = SchSU19H.Content = SchSU20H.Content = SchSU21H.Content = SchSU22H.Content = SchSU23H.Content = "C";

				// The MO row gets "C", hours 00 to 23.
				SchMO00H.Content = SchMO01H.Content = SchMO02H.Content = SchMO03H.Content = SchMO04H.Content = SchMO05H.Content = SchMO06H.Content = SchMO07H.Content = SchMO08H.Content = SchMO09H.Content = SchMO10H.Content = SchMO11H.Content
							= SchMO12H.Content = SchMO13H.Content = SchMO14H.Content = SchMO15H.Content = SchMO16H.Content = SchMO17H.Content = SchMO18H.Content = SchMO19H.Content = SchMO20H.Content = SchMO21H.Content = SchMO22H.Content = SchMO23H.Content = "C";

				// The TU row gets "C"; as in the first branch, every cell shares the one string
				// assigned at the end of the chain.
				SchTU00H.Content = SchTU01H.Content = SchTU02H.Content = SchTU03H.Content = SchTU04H.Content = SchTU05H.Content = SchTU06H.Content = SchTU07H.Content = SchTU08H.Content = SchTU09H.Content = SchTU10H.Content = SchTU11H.Content
							= SchTU12H.Content = SchTU13H.Content = SchTU14H.Content = SchTU15H.Content = SchTU16H.Content = SchTU17H.Content = SchTU18H.Content = SchTU19H.Content = SchTU20H.Content = SchTU21H.Content = SchTU22H.Content = SchTU23H.Content = "C";

				// The WE row gets "C".
				SchWE00H.Content = SchWE01H.Content = SchWE02H.Content = SchWE03H.Content = SchWE04H.Content = SchWE05H.Content = SchWE06H.Content = SchWE07H.Content = SchWE08H.Content = SchWE09H.Content = SchWE10H.Content = SchWE11H.Content
							= SchWE12H.Content = SchWE13H.Content = SchWE14H.Content = SchWE15H.Content = SchWE16H.Content = SchWE17H.Content = SchWE18H.Content = SchWE19H.Content = SchWE20H.Content = SchWE21H.Content = SchWE22H.Content = SchWE23H.Content = "C";

				// The TH row gets "C".
				SchTH00H.Content = SchTH01H.Content = SchTH02H.Content = SchTH03H.Content = SchTH04H.Content = SchTH05H.Content = SchTH06H.Content = SchTH07H.Content = SchTH08H.Content = SchTH09H.Content = SchTH10H.Content = SchTH11H.Content
							= SchTH12H.Content = SchTH13H.Content = SchTH14H.Content = SchTH15H.Content = SchTH16H.Content = SchTH17H.Content = SchTH18H.Content = SchTH19H.Content = SchTH20H.Content = SchTH21H.Content = SchTH22H.Content = SchTH23H.Content = "C";

				// The FR row gets "C".
				SchFR00H.Content = SchFR01H.Content = SchFR02H.Content = SchFR03H.Content = SchFR04H.Content = SchFR05H.Content = SchFR06H.Content = SchFR07H.Content = SchFR08H.Content = SchFR09H.Content = SchFR10H.Content = SchFR11H.Content
							= SchFR12H.Content = SchFR13H.Content = SchFR14H.Content = SchFR15H.Content = SchFR16H.Content = SchFR17H.Content = SchFR18H.Content = SchFR19H.Content = SchFR20H.Content = SchFR21H.Content = SchFR22H.Content = SchFR23H.Content = "C";

				// The SA row completes this branch. On the next click SchAll reads "C", which
				// matches neither test above, so control falls through to the last branch.
				SchSA00H.Content = SchSA01H.Content = SchSA02H.Content = SchSA03H.Content = SchSA04H.Content = SchSA05H.Content = SchSA06H.Content = SchSA07H.Content = SchSA08H.Content = SchSA09H.Content = SchSA10H.Content = SchSA11H.Content
							= SchSA12H.Content = SchSA13H.Content = SchSA14H.Content = SchSA15H.Content = SchSA16H.Content = SchSA17H.Content = SchSA18H.Content = SchSA19H.Content = SchSA20H.Content = SchSA21H.Content = SchSA22H.Content = SchSA23H.Content = "C";
			}
			else
			{
				//------------------------------------------------
				//	선택 안한 상태
				//------------------------------------------------
				SchAll.Content = "N";

				// This fallback handles "C" and any other unexpected text alike. For example, text
				// "X" gives a nonzero CompareTo result in both tests and resets the grid to "N",
				// the same as "C" does.
				SchSU00H.Content = SchSU01H.Content = SchSU02H.Content = SchSU03H.Content = SchSU04H.Content = SchSU05H.Content = SchSU06H.Content = SchSU07H.Content = SchSU08H.Content = SchSU09H.Content = SchSU10H.Content = SchSU11H.Content
							= SchSU12H.Content = SchSU13H.Content = SchSU14H.Content = SchSU15H.Content = SchSU16H.Content = SchSU17H.Content = SchSU18H.Content = SchSU19H.Content = SchSU20H.Content = SchSU21H.Content = SchSU22H.Content = SchSU23H.Content = "N";

				// The MO row is reset to "N".
				SchMO00H.Content = SchMO01H.Content = SchMO02H.Content = SchMO03H.Content = SchMO04H.Content = SchMO05H.Content = SchMO06H.Content = SchMO07H.Content = SchMO08H.Content = SchMO09H.Content = SchMO10H.Content = SchMO11H.Content
							= SchMO12H.Content = SchMO13H.Content = SchMO14H.Content = SchMO15H.Content = SchMO16H.Content = SchMO17H.Content = SchMO18H.Content = SchMO19H.Content = SchMO20H.Content = SchMO21H.Content = SchMO22H.Content = SchMO23H.Content = "N";

				// The TU row is reset to "N".
				SchTU00H.Content = SchTU01H.Content = SchTU02H.Content = SchTU03H.Content = SchTU04H.Content = SchTU05H.Content = SchTU06H.Content = SchTU07H.Content = SchTU08H.Content = SchTU09H.Content = SchTU10H.Content = SchTU11H.Content
							= SchTU12H.Content = SchTU13H.Content = SchTU14H.Content = SchTU15H.Content = SchTU16H.Content = SchTU17H.Content = SchTU18H.Content = SchTU19H.Content = SchTU20H.Content = SchTU21H.Content = SchTU22H.Content = SchTU23H.Content = "N";

				// The WE row is reset to "N".
				SchWE00H.Content = SchWE01H.Content = SchWE02H.Content = SchWE03H.Content = SchWE04H.Content = SchWE05H.Content = SchWE06H.Content = SchWE07H.Content = SchWE08H.Content = SchWE09H.Content = SchWE10H.Content = SchWE11H.Content
							= SchWE12H.Content = SchWE13H.Content = SchWE14H.Content = SchWE15H.Content = SchWE16H.Content = SchWE17H.Content = SchWE18H.Content = SchWE19H.Content = SchWE20H.Content = SchWE21H.Content = SchWE22H.Content = SchWE23H.Content = "N";

				// The TH row is reset to "N".
				SchTH00H.Content = SchTH01H.Content = SchTH02H.Content = SchTH03H.Content = SchTH04H.Content = SchTH05H.Content = SchTH06H.Content = SchTH07H.Content = SchTH08H.Content = SchTH09H.Content = SchTH10H.Content = SchTH11H.Content
							= SchTH12H.Content = SchTH13H.Content = SchTH14H.Content = SchTH15H.Content = SchTH16H.Content = SchTH17H.Content = SchTH18H.Content = SchTH19H.Content = SchTH20H.Content = SchTH21H.Content = SchTH22H.Content = SchTH23H.Content = "N";

				// The FR row is reset to "N".
				SchFR00H.Content = SchFR01H.Content = SchFR02H.Content = SchFR03H.Content = SchFR04H.Content = SchFR05H.Content = SchFR06H.Content = SchFR07H.Content = SchFR08H.Content = SchFR09H.Content = SchFR10H.Content = SchFR11H.Content
							= SchFR12H.Content = SchFR13H.Content = SchFR14H.Content = SchFR15H.Content = SchFR16H.Content = SchFR17H.Content = SchFR18H.Content = SchFR19H.Content = SchFR20H.Content = SchFR21H.Content = SchFR22H.Content = SchFR23H.Content = "N";

				// After the SA row, the three-step cycle is closed: the next click reads "N",
				// takes the first branch and sets every cell to "M" again.
				SchSA00H.Content = SchSA01H.Content = SchSA02H.Content = SchSA03H.Content = SchSA04H.Content = SchSA05H.Content = SchSA06H.Content = SchSA07H.Content = SchSA08H.Content = SchSA09H.Content = SchSA10H.Content = SchSA11H.Content
							= SchSA12H.Content = SchSA13H.Content = SchSA14H.Content = SchSA15H.Content = SchSA16H.Content = SchSA17H.Content = SchSA18H.Content = SchSA19H.Content = SchSA20H.Content = SchSA21H.Content = SchSA22H.Content = SchSA23H.Content = "N";
			}
		}
	}
}
