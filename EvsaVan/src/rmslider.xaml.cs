/*
 * Draws and drives a four-hour (14400-second) recording timeline in WPF: hour labels and a tick
 * image, gray bands over gaps between recordings, a dark played-range bar, a click cursor, and
 * start and end cut markers. The recording list arrives as one string, SDfName, of fixed-width
 * entries: 26 characters each, or 29 when the list contains "/" and every entry carries a
 * 3-character prefix. Each entry holds a yy-MM-dd_HH-mm-ss start time, a 4-character field at
 * offset 18 and a 3-digit length at offset 23, while nLeftPos and nRightPos are the character
 * indices of the entries bounding the visible window. InitializeScale must run first, because it
 * sets the prefix width, the scale width and strStartTime that every later call reads. The
 * scroll-bar updates and arrow handlers move the two indices, relabel with TimeScaleValue, repaint
 * gaps with DrawMaskScale and finish with UpdateCursor; arrow-enable changes, cut-range state and
 * clicked times go to MainHandle as WM_COPYDATA messages.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Runtime.InteropServices;
using System;
using PrilaVia;
using System.Diagnostics;
using System.Text;
using System.Globalization;

namespace EvsaVan
{
    public partial class RmSlider : UserControl
    {
          /// <summary>
          /// Writes one line to an attached debugger through Debugger.Log, tagged with a fixed
          /// prefix and ended with CRLF so that successive calls appear on separate lines.
          /// </summary>
          protected internal static void OutDebug( string str )
          {
              System.Diagnostics.Debugger.Log(0, null, "####[RmSlider] " + str + "\r\n");
          }      

          /// <summary>
          /// The last description handed in by a caller. SDfName (the entry list), WantPlayfName
          /// (the requested time), DnStartfName and DnEndfName (the cut marks), State, MainHandle
          /// and w are all read from here by the methods below.
          /// </summary>
          RMPB_OBJ    iObj = new RMPB_OBJ();
          /// <summary>
          /// Holds the window indices, the gap tables and the play start shared by every drawing
          /// method. Because it is a struct field, assignments such as sObj.nLeftPos = x update
          /// this field in place.
          /// </summary>
          SLIDER_OBJ  sObj = new SLIDER_OBJ();
          /// <summary>
          /// The window start as text, "yy-MM-dd_HH-mm-00", four hours before the window end and
          /// rounded down to five minutes. It is set by InitializeScale and by the scroll and arrow
          /// methods, and parsed by UpdateCursor and the mouse handler, so it must be set before
          /// those run.
          /// </summary>
          String      strStartTime = null;
          
          struct SLIDER_OBJ
          {
            /// <summary>
            /// Character index in SDfName of the oldest entry inside the visible window. The search
            /// loops keep it on entry boundaries, and it is pinned at 0 when a search runs off the
            /// front of the list.
            /// </summary>
            public int      nLeftPos;
            /// <summary>
            /// Character index of the newest entry in the window. It is pulled back to the last
            /// entry whenever it reaches SDfName.Length.
            /// </summary>
            public int      nRightPos;
            /// <summary>
            /// Width of the prefix in front of each entry's timestamp: 0, or 3 once InitializeScale
            /// sees "/" in the list. The entry stride is 26 plus this value. Nothing here sets it
            /// back to 0.
            /// </summary>
            public int      nAffixesPos;
            /// <summary>
            /// Gap-band starts in seconds from the window start, filled by DrawMaskScale from slot
            /// 0 upward. A slot whose etMarkTag is 0 ends the list for the mouse handler.
            /// </summary>
            public UInt16[] stMarkTag;   
            /// <summary>
            /// Matching gap-band ends, in seconds from the window start, capped at 14400.
            /// </summary>
            public UInt16[] etMarkTag;    
            /// <summary>
            /// Pixel width of one five-minute cell; MaskScale.Width is 48 of these, which together
            /// cover four hours. For example, w = 1020 gives 1020 * 192 / 204 / 52 = 960 / 52,
            /// about 18.46 px.
            /// </summary>
            public double   LatticeWidth; // 最小單位格子寬度
            /// <summary>
            /// The time the played bar starts from. It is copied from WantPlayfName by the
            /// scroll-bar updates and by PointCursor with type 0, and UpdateCursor reads its
            /// timestamp at nAffixesPos as the bar's left end.
            /// </summary>
            public String   sPlayFile;       
          };
          public RmSlider()
          {
                InitializeComponent();
                
                // Allocates 512 slots per gap table so that DrawMaskScale and the mouse handler
                // can index them before any data arrives. A zero in a slot marks it as unused.
                sObj.nAffixesPos = 0 ;
                sObj.stMarkTag = new UInt16[512];
                sObj.etMarkTag = new UInt16[512];
                
                Array.Clear( sObj.stMarkTag, 0,sObj.stMarkTag.Length);
                Array.Clear( sObj.etMarkTag, 0,sObj.etMarkTag.Length);                   
          }

          /// <summary>
          /// Parses a timestamp with a two-digit year by prefixing "20" and using the format
          /// yyyy-MM-dd_HH-mm-ss, then adds nMinute minutes. A 17-character string is used whole; a
          /// longer one is cut to its first 17 characters only when index 17 is '_', which drops a
          /// suffix such as "_CH1". Example: "24-03-05_13-45-10" with nMinute -240 gives 2024-03-05
          /// 09:45:10. A string shorter than 18 characters, other than one of exactly 17, makes
          /// Substring throw, and a longer one without '_' at index 17 reaches ParseExact
          /// unchanged.
          /// </summary>
          protected internal static DateTime StringToDateTime(String strTime, int nMinute)
          {
              // 因字串長度有時包含有後綴 "_CH1" 之類的標籤
              if( strTime.Length == 17 )
                strTime = "20" + strTime;
              else if( strTime.Substring(17,1) == "_" )
                strTime = "20" + strTime.Substring(0,17);
              
              if( strTime == null || strTime.Length == 0)
                  return (new DateTime());
              else
              {
                  // The invariant culture makes parsing independent of the user's locale; text
                  // that does not match the format throws FormatException.
                  DateTime dt = DateTime.ParseExact(strTime, "yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                  return (dt.AddMinutes(nMinute));
              }
          }

          /// <summary>
          /// Sets the tick image and the hour labels for a window that ends at dt. The image index
          /// is dt.Minute / 5, padded to two digits, so it runs from scale00.png to scale11.png.
          /// Hour labels sit in grid columns 12 apart, one column per five-minute cell, so the
          /// first label lands where the window crosses an hour.
          /// </summary>
          protected internal void TimeScaleValue(DateTime dt)
          {              
            TimeScale.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(
                String.Format("img/scale{0}.png", (dt.Minute / 5).ToString().PadLeft(2, '0') ), UriKind.Relative));
                               
            // When dt falls in the first five minutes of an hour, the window starts on an hour.
            // Five labels, from dt.Hour - 4 to dt.Hour, then fit at columns 1, 13, 25, 37 and 49.
            if (dt.Minute / 5 == 0)
            {
                t1.SetValue(Grid.ColumnProperty, 1);
                t2.SetValue(Grid.ColumnProperty, 13);
                t3.SetValue(Grid.ColumnProperty, 25);
                t4.SetValue(Grid.ColumnProperty, 37);
                t5.SetValue(Grid.ColumnProperty, 49);

                // Adding 24 before the modulo keeps the hour non-negative across midnight: with
                // dt.Hour = 2, (24 + 2 - 4) % 24 = 22, shown as "22:00".
                t1.Content = ((24 + dt.Hour - 4)%24).ToString().PadLeft(2, '0') + ":00";
                t2.Content = ((24 + dt.Hour - 3) % 24).ToString().PadLeft(2, '0') + ":00";
                t3.Content = ((24 + dt.Hour - 2) % 24).ToString().PadLeft(2, '0') + ":00";
                t4.Content = ((24 + dt.Hour - 1) % 24).ToString().PadLeft(2, '0') + ":00";
                t5.Content = dt.Hour.ToString().PadLeft(2, '0') + ":00";
                
                t5.Visibility = Visibility.Visible;

            }
            else
            {
                // Otherwise the window starts mid-hour and only four whole hours fit, so each
                // label shifts right by 12 - dt.Minute / 5 cells. Example: dt = 14:37 gives index
                // 7 and a shift of 5, so the labels sit in columns 6, 18, 30 and 42 and read 11:00
                // to 14:00.
                t1.SetValue(Grid.ColumnProperty, 1 + (12 - dt.Minute / 5));
                t2.SetValue(Grid.ColumnProperty, 13 + (12 - dt.Minute / 5));
                t3.SetValue(Grid.ColumnProperty, 25 + (12 - dt.Minute / 5));
                t4.SetValue(Grid.ColumnProperty, 37 + (12 - dt.Minute / 5));
                
                t1.Content = ((dt.Hour - 3 + 24) % 24).ToString().PadLeft(2, '0') + ":00";
                t2.Content = ((dt.Hour - 2 + 24) % 24).ToString().PadLeft(2, '0') + ":00";
                t3.Content = ((dt.Hour - 1 + 24) % 24).ToString().PadLeft(2, '0') + ":00";
                t4.Content = (dt.Hour ).ToString().PadLeft(2, '0') + ":00";

                // Hidden rather than Collapsed, so t5 keeps its slot in the layout.
                t5.Visibility = Visibility.Hidden;
            }

          }

          
          /// <summary>
          /// Rebuilds the gray gap bands on MaskScale for a window starting at dt, visiting entries
          /// from nLeftPos up to but not including nRightPos. For each entry it picks a span start
          /// dtS and end dtE and reads the entry's length. When more than 10 seconds after the
          /// recording are uncovered, it marks that stretch. Bands are stored as seconds from dt
          /// and drawn as hard-edged gradient stops at seconds / 14400.
          /// </summary>
          protected internal  void DrawMaskScale( DateTime dt )
          {
            // dtN keeps the window start; every band offset is measured from it.
            DateTime           dtS,dtE,dtN;
            LinearGradientBrush brush = new LinearGradientBrush();
            UInt16              sn = 0;
            int                 nLength = 0;

            // Old bands must be cleared first. The mouse handler reads slots until the first zero
            // end, so stale slots beyond the new count would otherwise still block clicks.
            Array.Clear( sObj.stMarkTag, 0,sObj.stMarkTag.Length);
            Array.Clear( sObj.etMarkTag, 0,sObj.etMarkTag.Length);            
            
            dtN = dt;
            // Both points share y = 1, so the gradient runs purely left to right across the scale.
            brush.StartPoint = new Point(0, 1);
            brush.EndPoint = new Point(1, 1);

            if( sObj.nLeftPos < 0 )
                sObj.nLeftPos = 0 ;

            // When the right edge is below index 26, the method returns before setting Fill.
            // MaskScale then keeps its previous bands while the tables stay cleared.
            if( sObj.nRightPos < 26 )
              return ;

                      
            // Opening transparent stop at 0. Each band later adds four stops at two offsets, so
            // the colour switches sharply instead of fading.
            brush.GradientStops.Add(new GradientStop(Colors.Transparent, 0.0));
          
            // Equal indices mean the window holds a single position, so the whole scale from 0 to
            // 1 is covered in semi-transparent gray (alpha 200).
            if( sObj.nLeftPos == sObj.nRightPos )
            {
              brush.GradientStops.Add(new GradientStop(Colors.Transparent, 0.0));
              brush.GradientStops.Add(new GradientStop(Color.FromArgb(200, 182, 182, 182), 0.0)); 
              brush.GradientStops.Add(new GradientStop(Color.FromArgb(200, 182, 182, 182), 1)); 
              brush.GradientStops.Add(new GradientStop(Colors.Transparent, 1.0));  
            }
            
            // The step is one entry, 26 + nAffixesPos characters; the entry at nRightPos itself is
            // never visited.
            for (int i = sObj.nLeftPos ; i < sObj.nRightPos ; i += (26 + sObj.nAffixesPos))
              {
                  if (i < 4)
                  {
                      // For an entry at the very front of the list (index below 4), dtS is the
                      // window start and dtE is the left entry's own time, so the candidate span
                      // runs from the window start up to the first recording.
                      dtE = DateTime.ParseExact(iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                      dtS = dt;
                  }
                  else if (i == sObj.nLeftPos &&
                    (DateTime.ParseExact(iObj.SDfName.Substring(iObj.SDfName.Length - 26, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact(iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)).TotalMinutes < 240) 
                  {
                      // The same span is used for the leftmost entry when the newest entry in the
                      // whole list starts less than 240 minutes after it.
                      dtE = DateTime.ParseExact(iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                      dtS = dt;

                  }
                  else if (i == sObj.nLeftPos &&
                  (DateTime.ParseExact(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact(iObj.SDfName.Substring(sObj.nLeftPos+ sObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)).TotalMinutes > 242)
                  {
                      // For the leftmost entry, when the right-edge entry lies more than 242
                      // minutes after it, dtE becomes the next entry's time while dtS stays at the
                      // window start.
                      dtE = DateTime.ParseExact(iObj.SDfName.Substring(i + sObj.nAffixesPos + (26 + sObj.nAffixesPos), 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                      dtS = dt;
                  }
                   else if (i == sObj.nLeftPos &&
                    (DateTime.ParseExact(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact(iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)).TotalMinutes < 235)
                  {
                      // The same choice applies when the right-edge entry is less than 235 minutes
                      // after the leftmost entry; other spans fall through to the general case
                      // below.
                      dtE = DateTime.ParseExact(iObj.SDfName.Substring(i + sObj.nAffixesPos + (26 + sObj.nAffixesPos), 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                      dtS = dt;
                  }
                  else 
                  {
                      // General case: the span runs from this entry's start to the next entry's
                      // start. The end of four hours after dt is used only when nLeftPos equals
                      // nRightPos plus one stride.
                      if (sObj.nLeftPos == sObj.nRightPos + (26 + sObj.nAffixesPos))
                          dtE = dt.AddHours(4);
                      else
                          dtE = DateTime.ParseExact(iObj.SDfName.Substring(i + sObj.nAffixesPos + (26 + sObj.nAffixesPos), 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);

                      dtS = DateTime.ParseExact(iObj.SDfName.Substring(i + sObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                  }
                  
                  // The three digits at offset 23 after the prefix are the entry's length in
                  // seconds, as used here: the length is subtracted from the span and added to the
                  // band start. Convert.ToInt32 throws on non-numeric text.
                  nLength = Convert.ToInt32(iObj.SDfName.Substring(i + sObj.nAffixesPos + 23,3));
                
                  // A band is kept only if more than 10 s of the span stay uncovered and the span
                  // is under four hours. Example: window start 10:00:00, entry at 10:20:00 with
                  // length 300, next entry at 10:30:00. Then 600 - 300 = 300 > 10, so the band
                  // runs from 1500 s to 1800 s, at offsets of about 0.104 to 0.125.
                  if( ( int )(dtE - dtS).TotalSeconds - nLength > 10 && (dtE - dtS).TotalSeconds < 14400)
                  {
                      // The band starts where the recording ends: its start offset in whole
                      // seconds plus its length, with each part cast to UInt16 separately.
                      sObj.stMarkTag[sn] = ( UInt16 )((UInt16 )(dtS - dtN).TotalSeconds + ( UInt16 )nLength);                       
                      sObj.etMarkTag[sn] = ( UInt16 )(dtE - dtN).TotalSeconds;
                      
                      // A start past 14400 lies beyond the window. The slot is zeroed and sn is
                      // not advanced, so the next band reuses that slot.
                      if( sObj.stMarkTag[sn] > 14400 )
                      {
                          sObj.stMarkTag[sn] = 0;
                          sObj.etMarkTag[sn] = 0;
                          continue;
                      }
                      else if( sn > 0 )
                      {
                          // A band that starts before the previous band's end is dropped the same
                          // way, which keeps the stored bands ordered and non-overlapping.
                          if( sObj.stMarkTag[sn] < sObj.etMarkTag[sn-1])
                          {
                              sObj.stMarkTag[sn] = 0;
                              sObj.etMarkTag[sn] = 0;
                              continue;
                          }
                      }
                      
                      // An end past the window is clamped, so the band's last stop stays at offset
                      // 1.0.
                      if( sObj.etMarkTag[sn] > 14400)
                          sObj.etMarkTag[sn] = 14400;
                      
                      OutDebug("stMarkTag: " + sObj.stMarkTag[sn].ToString() + ", etMarkTag: " + sObj.etMarkTag[sn].ToString() );
                      brush.GradientStops.Add(new GradientStop(Colors.Transparent, ( double )(sObj.stMarkTag[sn] / 14400.0) )); 
                      brush.GradientStops.Add(new GradientStop(Color.FromArgb(200, 182, 182, 182), ( double )(sObj.stMarkTag[sn] / 14400.0) )); 
                      brush.GradientStops.Add(new GradientStop(Color.FromArgb(200, 182, 182, 182), ( double )(sObj.etMarkTag[sn] / 14400.0) )); 
                      brush.GradientStops.Add(new GradientStop(Colors.Transparent, ( double )(sObj.etMarkTag[sn] / 14400.0) )); 
                      // sn counts the stored bands and is always the next free slot.
                      sn ++ ;
                  }
                  
              }
			  
              // A closing stop at 1.0 keeps everything to the right of the last band transparent.
              brush.GradientStops.Add(new GradientStop(Colors.Transparent, 1.0));           
              
              MaskScale.Fill = brush;
          }
          
          /// <summary>
          /// Paints the dark played bar pl from position1 to position2, both fractions of the
          /// four-hour window measured from strStartTime. position1 is sPlayFile's time; position2
          /// is the earlier of WantPlayfName's time and the entry before nRightPos. fileTime (360,
          /// 420 or 560 s, chosen by Resolution) decides whether that entry counts as continuous
          /// with the one before it; the two branches differ in clamping and in when pl is shown or
          /// hidden. With cursorType 1, CursorPoint also moves to WantPlayfName.
          /// </summary>
          public void UpdateCursor( RMPB_OBJ i, Byte cursorType )
          {
            int  onLength    = 26 ;
            double  position1  = 0.0;
            double  position2  = 0.0;
            int  fileTime    = 360;  

            DateTime dtStart = new DateTime();

            // This tests the stored WantPlayfName before i is copied in, and does nothing at all
            // while a cut range is shown.
            if( String.IsNullOrEmpty(iObj.WantPlayfName) || ShearsMaskRange.Visibility == Visibility.Visible )
              return ;    
            
              iObj = i;
              // At the first or second entry, reading two entries back (nRightPos - 26 - stride)
              // would go below 0, so the right edge moves one stride right. The limit is 29 with a
              // prefix and 26 without.
              if( sObj.nAffixesPos > 0 )
              {                
                if( sObj.nRightPos <= 29 )
                  {sObj.nRightPos += 26 + sObj.nAffixesPos; onLength = 26 ;}    
              }
              else
              {
                if( sObj.nRightPos <= (26 + sObj.nAffixesPos) )
                  {sObj.nRightPos += 26 + sObj.nAffixesPos; onLength = 26 ;}    
              }
              
              // Undoes that step if it ran past the end of the list.
              if( sObj.nRightPos > iObj.SDfName.Length )
                sObj.nRightPos -= 26 + sObj.nAffixesPos ; 
                
              // Requires more than 50 characters, that is, at least two 26-character entries.
              if( iObj.SDfName.Length <= (50 ) || iObj.SDfName.Length < sObj.nRightPos )
                  return ;
                                            
              // Seconds allowed between the two entries compared below, chosen by Resolution: 2
              // gives 560, 1 gives 420, and any other value gives 360.
              if( i.Resolution == 2 )
                     fileTime = 560 ;
              else if( i.Resolution == 1 )
                     fileTime = 420 ;
              else    
                     fileTime = 360 ;
              
             //是否跨檔案
             if( ( StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos - onLength,17), 0)   - StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos - onLength - (26 + sObj.nAffixesPos),17), 0 ) ).TotalSeconds < fileTime )
              { 
                  // This branch is reached when the entry before nRightPos started less than
                  // fileTime seconds after the entry before it. nRightPos - 26 lands on that
                  // entry's timestamp with or without a prefix: with stride 29, the entry starts
                  // 29 characters back and its time 3 characters further on.
                  dtStart = DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                  // Seconds from the window start divided by 14400. Example: sPlayFile at 11:05:00
                  // with a window start of 10:35:00 gives 1800 / 14400 = 0.125.
                  position1 = ( StringToDateTime( sObj.sPlayFile.Substring(sObj.nAffixesPos,17), 0 ) - dtStart).TotalSeconds / 14400.0;
                  
                  // In this branch a play start before the window is pinned to the left edge.
                  if( position1 < 0.0 )
                    position1 = 0.0;
                  
                  // A "/" means WantPlayfName carries the prefix, so its timestamp is read at
                  // nAffixesPos; otherwise it is read at 0.
                  if( iObj.WantPlayfName.Contains("/") == true )
                  {
                    // Uses whichever is earlier, the requested time or the entry before nRightPos,
                    // as the bar's right end.
                    if( ( StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos - onLength ,17), 0)-StringToDateTime( iObj.WantPlayfName.Substring(sObj.nAffixesPos,17), 0)).TotalSeconds > 0 )
                        position2 = ( StringToDateTime( iObj.WantPlayfName.Substring(sObj.nAffixesPos,17), 0 ) - dtStart).TotalSeconds / 14400.0;
                    else    
                        position2 = ( StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos - onLength,17), 0 ) - dtStart).TotalSeconds / 14400.0;
                  }
                  else
                  {
                    if( ( StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos - onLength, 17), 0)- StringToDateTime( iObj.WantPlayfName.Substring(0,17), 0) ).TotalSeconds > 0 )
                        position2 = ( StringToDateTime( iObj.WantPlayfName.Substring(0,17), 0 ) - dtStart).TotalSeconds / 14400.0;
                    else
                        position2 = ( StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos - onLength,17), 0 ) -  dtStart ).TotalSeconds / 14400.0;
                  }
                   
                  if( position2 > 1)
                   position2 = 1;
                  
                  // There is nothing to paint when the bar lies wholly to the left of the window
                  // or is reversed. pl is hidden and its brush is left as it was.
                  if( ( position2 < 0 && position1 == 0 ) || ( position1 > position2) )
                  {
                    pl.Visibility = Visibility.Hidden;
                    return ;
                  }
                  else
                    pl.Visibility = Visibility.Visible;
                                            
              }
              else
              {
                  // Non-continuous case: here position1 is not clamped at 0.
                  dtStart = DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                  position1 = ( StringToDateTime( sObj.sPlayFile.Substring(sObj.nAffixesPos,17), 0 ) - dtStart).TotalSeconds / 14400.0;
                  
                  if( iObj.WantPlayfName.Contains("/") == true )
                  {
                    if( ( StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos - onLength ,17), 0)-StringToDateTime( iObj.WantPlayfName.Substring(sObj.nAffixesPos,17), 0)).TotalSeconds > 0 )
                        position2 = ( StringToDateTime( iObj.WantPlayfName.Substring(sObj.nAffixesPos,17), 0 ) - dtStart).TotalSeconds / 14400.0;
                    else    
                        position2 = ( StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos - onLength,17), 0 ) - dtStart).TotalSeconds / 14400.0;
                  }
                  else
                  {
                    if( ( StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos - onLength, 17), 0)- StringToDateTime( iObj.WantPlayfName.Substring(0,17), 0) ).TotalSeconds > 0 )
                        position2 = ( StringToDateTime( iObj.WantPlayfName.Substring(0,17), 0 ) - dtStart).TotalSeconds / 14400.0;
                    else
                        position2 = ( StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos - onLength,17), 0 ) - dtStart).TotalSeconds / 14400.0;
                  }
                  
                  // A play start past the window collapses the bar to zero width at the right
                  // edge.
                  if( position1 > 1.0)
                  {
                     position1 = 1.0; position2 = 1.0;
                  }
                     
                  // pl is made visible only for a forward bar lying strictly inside the window; in
                  // every other case its visibility is left unchanged.
                  if( position1 != position2 && position1 > 0 && position2 > 0 && position1 < 1.0 && position2 < 1.0 && position2 > position1)
                        pl.Visibility = Visibility.Visible ;
                  
                  OutDebug(" (2)UpdateCursor, type: " + cursorType.ToString() + "sObj.sPlayFile: " + sObj.sPlayFile + ", dtS: " + dtStart.ToString("yy-MM-dd_HH-mm-ss") + ", s1: " + position1.ToString() + ", s2: " + position2.ToString() );
              }
            
              // Stops are transparent up to position1, opaque dark gray up to position2, then
              // transparent again. Equal positions give no visible band.
              LinearGradientBrush brush = new LinearGradientBrush();
            
              brush.StartPoint = new Point(0, 1);
              brush.EndPoint = new Point(1, 1);
                    
              brush.GradientStops.Add(new GradientStop(Colors.Transparent, 0.0));             
              brush.GradientStops.Add(new GradientStop(Colors.Transparent, position1));  
              brush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 77, 77, 77), position1));
              brush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 77, 77, 77), position2));
              brush.GradientStops.Add(new GradientStop(Colors.Transparent, position2));  
              brush.GradientStops.Add(new GradientStop(Colors.Transparent, 1.0));  
              
              pl.Fill = brush ;
              
              if( cursorType == 1 )
              {
                double nTotalSec = 0 ;

                // Reads the prefix width from iObj.nAffixesPos, the copy set by InitializeScale.
                if( iObj.WantPlayfName.Contains("/") )
                   nTotalSec = (DateTime.ParseExact( iObj.WantPlayfName.Substring(iObj.nAffixesPos,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - dtStart).TotalSeconds ;
                else
                   nTotalSec = (DateTime.ParseExact( iObj.WantPlayfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - dtStart).TotalSeconds ;
               
                // The pixel x is MaskScale.Width * seconds / 14400, minus 5 px, the same offset
                // that InitializeScale and the arrow handlers use for CursorPoint.
                CursorPoint.Margin = new Thickness(MaskScale.Width *  nTotalSec / 14400.0 - 5 , 0, 0, 0);
              }
          }
          
          // 點擊時間刻度後移動光標
          public void PointCursor(String fName, Byte type)
          {
            // Records the requested time. With type 0 it also becomes the start of the played bar.
            // UpdateCursor then repaints the bar, and with type 1 it also moves CursorPoint.
            iObj.WantPlayfName = fName;

            if( type == 0 )
                sObj.sPlayFile = fName;

            UpdateCursor(iObj, type);
          }
          
          // 起始剪接標記
          public void SetOFF_StartShears()
          {
            // Hides both start visuals and clears DnStartfName, which the arrow handlers test
            // before redrawing the start marker.
            StartShears.Visibility = Visibility.Hidden ;
            StartMarker.Visibility = Visibility.Hidden ;
            iObj.DnStartfName  = null ;
          }
          
          /// <summary>
          /// Shows the start visuals beside the current cursor: StartShears 20 px to its left and
          /// StartMarker 5 px to its right, both raised to top -36. The margins are taken from
          /// CursorPoint, so the cursor must already be placed.
          /// </summary>
          public void SetON_StartShears(RMPB_OBJ i)
          {
            Thickness ss ;
            Thickness eM ;

            StartShears.Visibility = Visibility.Visible;
            StartMarker.Visibility = Visibility.Visible;
          
            // i replaces the stored description, so DnStartfName and the other fields now come
            // from the caller.
            iObj   = i ;

            ss = this.CursorPoint.Margin;
            eM = this.CursorPoint.Margin;

            ss.Left  -= 20 ;
            ss.Top    = -36;
            StartShears.Margin = ss ;

            eM.Left += 5 ;
            eM.Top   = -36;
            StartMarker.Margin = eM ;
          }
          
          // 結束剪接標記
          public void SetOFF_EndShears(RMPB_OBJ i)
          {
              // Only State is taken from i; the rest of the stored description is kept.
              iObj.State           = i.State ;
              EndShears.Visibility = Visibility.Hidden ;
              EndMarker.Visibility = Visibility.Hidden ;
              
              // With DnEndfName cleared, the arrow handlers stop redrawing the end marker and the
              // mouse handler moves the cursor again.
              iObj.DnEndfName = null ;
          }
          
          public void SetOFF_ShearsMaskRange()
          {
             // Hiding the range also lets UpdateCursor run again, since it returns early while
             // ShearsMaskRange is visible.
             ShearsMaskRange.Visibility = Visibility.Hidden;
          }
          
          /// <summary>
          /// Shows the end marker 5.5 px right of the cursor and accepts the cut only when the end
          /// follows the start and the cursor is visible. An accepted cut shows ShearsMaskRange
          /// from StartMarker and sends "1". A rejected one hides the end visuals, clears State bit
          /// 4194304 and sends "0". Both messages go to MainHandle as WM_COPYDATA with wParam set
          /// to the base value plus 16.
          /// </summary>
          public void SetON_EndShears(RMPB_OBJ i)
          {
            COPYDATASTRUCT cpds = new COPYDATASTRUCT() ;
            Thickness eM ;

            EndShears.Visibility = Visibility.Visible;
            EndMarker.Visibility = Visibility.Visible;
            
            iObj    = i ;

            eM = this.CursorPoint.Margin;
            eM.Left += 5.5 ;
            eM.Top   = -36;
            EndMarker.Margin = eM;
            
            // Ordering test: the 4-character field at offset 18 is compared first, as text. Only
            // when those fields are equal are the timestamps compared, and yy-MM-dd_HH-mm-ss
            // strings sort chronologically.
            if( ( String.Compare( iObj.DnEndfName.Substring(18, 4), iObj.DnStartfName.Substring(18, 4)) > 0 ||
                ( ( String.Compare( iObj.DnEndfName.Substring(18, 4), iObj.DnStartfName.Substring(18, 4)) == 0 ) &&
                  ( String.Compare( iObj.DnEndfName.Substring(0, 17), iObj.DnStartfName.Substring(0,17)) > 0 ) ) ) && 
                CursorPoint.Visibility == Visibility.Visible )
            {
                // The payload is the text "1" as UTF-16 bytes.
                byte[] f = System.Text.Encoding.Unicode.GetBytes("1");
                
                EndShears.Margin = eM;
                ShearsMaskRange.Visibility = Visibility.Visible ;
        
                // Seconds from the window start to the end mark, where the window start is taken
                // as the right-edge entry's time minus 240 minutes.
                double nTotalSec = (DateTime.ParseExact( iObj.DnEndfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos+sObj.nAffixesPos,17), -240) ).TotalSeconds;
                
                OutDebug(" <<<< SetON_EndShears >>>>  nTotalSec: " + nTotalSec.ToString() );
                 
                ShearsMaskRange.Margin = StartMarker.Margin ;
                
                // If the marker distance exceeds the end's time-based pixel offset, that offset is
                // used as the width. Otherwise the width is the marker distance, or, with
                // StartMarker hidden, the time-based offset with 150 s added.
                if( ( EndMarker.Margin.Left -  StartMarker.Margin.Left) > ( MaskScale.Width * nTotalSec / 14400.0) )
                {
                  ShearsMaskRange.Width = ( MaskScale.Width * nTotalSec / 14400.0 ) ;
                }
                else
                {
                  if( StartMarker.Visibility == Visibility.Hidden )
                         ShearsMaskRange.Width = ( MaskScale.Width * (nTotalSec + 150) / 14400.0 );
                  else
                         ShearsMaskRange.Width = EndMarker.Margin.Left - StartMarker.Margin.Left  ;
                }
                
                // cbData counts the UTF-16 bytes plus 2 for the terminating null that
                // StringToCoTaskMemUni writes. lpData points at that unmanaged copy.
                cpds.dwData  = IntPtr.Zero;
                cpds.lpData  = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
                cpds.cbData = f.Length + 2;
                Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 16), ref cpds); 
            }
            else
            {
                // Clears bit 4194304 only when it is set, since XOR on a clear bit would set it.
                if( (iObj.State & 4194304) == 4194304 )
                    iObj.State   ^= 4194304 ;

                byte[] f = System.Text.Encoding.Unicode.GetBytes("0");
                
                EndShears.Visibility = Visibility.Hidden ;
                EndMarker.Visibility = Visibility.Hidden;
                // Zero margins put the hidden end visuals back at the origin.
                EndShears.Margin = new Thickness(0,0,0,0) ;
                EndMarker.Margin = new Thickness(0,0,0,0) ;
                cpds.dwData  = IntPtr.Zero;
                cpds.lpData  = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
                cpds.cbData = f.Length + 2;
                Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 16), ref cpds); 
                
            }
          }
              
          /// <summary>
          /// Resizes the scale to the new width i.w and moves every visible marker by the ratio i.w
          /// / iObj.w, so each marker stays on the same time. Example: going from 1020 to 2040
          /// moves a marker at 300 px to 600 px. iObj.w is updated last because every ratio needs
          /// the old width.
          /// </summary>
          public void ZoomInOut(RMPB_OBJ i)
          {
              Thickness tt ;

              // Until InitializeScale has stored a list there is nothing to lay out.
              if( String.IsNullOrEmpty(iObj.SDfName) )
                  return ;
              
              // pl and MaskScale get the same width, so the played bar and the gap bands line up.
              pl.Width = i.w * 192.0 *48.0 /204.0/52.0 ;
              MaskScale.Width = i.w * 192.0 *48.0 /204.0/52.0 ;
              sObj.LatticeWidth = i.w * 192.0 /204.0/52.0 ;
              
              tt = this.CursorPoint.Margin;
              tt.Left = tt.Left * i.w / iObj.w;
              this.CursorPoint.Margin = tt;

              if( this.StartShears.Visibility == Visibility.Visible )
              {
                  tt = this.StartShears.Margin;
                  tt.Left = tt.Left * i.w / iObj.w;
                  this.StartShears.Margin = tt;
              }
              
              if( this.StartMarker.Visibility == Visibility.Visible )
              {
                  tt = this.StartMarker.Margin;
                  tt.Left = tt.Left * i.w / iObj.w;
                  this.StartMarker.Margin = tt;
              }
              
              if( this.EndShears.Visibility == Visibility.Visible )
              {
                  tt = this.EndShears.Margin;
                  tt.Left = tt.Left * i.w / iObj.w;
                  this.EndShears.Margin = tt;
              }
              
              if( this.EndMarker.Visibility == Visibility.Visible )
              {
                  tt = this.EndMarker.Margin;
                  tt.Left = tt.Left * i.w / iObj.w;
                  this.EndMarker.Margin = tt;
              }
              
              if( this.ShearsMaskRange.Visibility == Visibility.Visible )
              {
                  // The range width is recomputed from the moved markers rather than scaled.
                  this.ShearsMaskRange.Width  = EndMarker.Margin.Left - StartMarker.Margin.Left;
              }
              
               iObj.w = i.w;
               iObj.h = i.h;

          }          

          // 確定播放畫面的解析度後則呼叫此函式
          public void InitializeScale(RMPB_OBJ i)
          {
            // Sets up the control once the caller has the video size. It copies the handle, the
            // list, the requested time and the size, then sizes the scale. The window is placed to
            // end at the newest entry, and the oldest entry within four hours of it is found.
            // Bands are drawn, the cursor is placed, and a disabled left arrow is reported when no
            // older data exists.
            DateTime dt ;
            COPYDATASTRUCT cpds = new COPYDATASTRUCT() ;
            cpds.dwData  = IntPtr.Zero;

            // Only these fields are copied; every other field of iObj keeps its earlier value.
            iObj.MainHandle   = i.MainHandle ;
            iObj.SDfName      = i.SDfName;
            iObj.WantPlayfName = i.WantPlayfName;
            iObj.w = i.w ;
            iObj.h = i.h ;

            // A "/" turns on the 3-character prefix both for the local stride and for
            // iObj.nAffixesPos, which UpdateCursor and the arrow handlers read.
            if( i.SDfName.Contains("/"))
            {
                sObj.nAffixesPos = 3;
                iObj.nAffixesPos = 3 ;
            }

            pl.Width = iObj.w * 192.0 *48.0 /204.0/52.0 ;
            MaskScale.Width = iObj.w * 192.0 *48.0 /204.0/52.0 ;
            sObj.LatticeWidth = iObj.w * 192.0 /204.0/52.0 ;

            // The window ends at the newest entry, so nothing lies further to the right.
            RmRightarrow.IsEnabled = false ;
          
            // Length - 26 points at the last entry's timestamp in both layouts: without a prefix
            // it is the entry's start, and with one it is the start plus 3.
            dt = StringToDateTime(iObj.SDfName.Substring(iObj.SDfName.Length - 26, 17), 0);

            TimeScaleValue(dt);
            
            // 將有效區段的起始位置設定於最後
            sObj.nRightPos = iObj.SDfName.Length - (26 + sObj.nAffixesPos);
            // The left search starts at the right edge and steps back to the first entry earlier
            // than dt minus four hours, compared as strings.
            sObj.nLeftPos = sObj.nRightPos;
            
            for (; sObj.nLeftPos >= 0; sObj.nLeftPos -= 26 + sObj.nAffixesPos)
            {
                if (String.Compare(iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 17), dt.AddHours(-4).ToString("yy-MM-dd_HH-mm-ss")) < 0)        
                    break;
            }
            
            // Running off the front of the list leaves a negative index, which is pinned to 0.
            if( sObj.nLeftPos < 0 )
              sObj.nLeftPos = 0;
            
            // The loop stops on the first entry before the window, so stepping forward makes
            // nLeftPos the oldest entry inside it. At index 0 no step is taken, whether or not
            // entry 0 is inside.
            if( sObj.nLeftPos  < sObj.nRightPos && sObj.nLeftPos != 0 )
              sObj.nLeftPos += sObj.nAffixesPos + 26 ;

            DateTime dt1 = StringToDateTime(iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 17), 0);
            // Example: dt = 14:37:22 gives 10:37:22 and diffMin = 35, so strStartTime ends in
            // "_10-35-00", with that time's date.
            int diffMin   = dt.AddHours(-4).Minute / 5 * 5 ;
            strStartTime = dt.AddHours(-4).ToString("yy-MM-dd_HH") + "-" + diffMin.ToString().PadLeft(2, '0') + "-00" ;
            // Going through text gives the rounded window start as a DateTime for the bands.
            DrawMaskScale(DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture));
            
            // The cursor goes to the requested time, 5 px left of its pixel offset.
            double nTotalSec = ( StringToDateTime( iObj.WantPlayfName.Substring(sObj.nAffixesPos,17), 0 ) - DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
              
            CursorPoint.Margin = new Thickness(( MaskScale.Width  *  nTotalSec / 14400.0 ) - 5, 0, 0, 0);
            
            // When the oldest entry in the window starts within the last two hours, the cursor
            // moves to that entry instead.
            if( DateTime.Compare( dt.AddHours(-2), dt1 ) < 0)
            {
                nTotalSec = (dt1 - DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)).TotalSeconds ;
                CursorPoint.Margin = new Thickness((MaskScale.Width  *  nTotalSec / 14400.0 ) - 5, 0, 0, 0);
            }

            // If entry 0 starts more than 360 s after the window start, no earlier data exists.
            // The left arrow is disabled and "0" is sent with the base value plus 2, the message
            // the other methods also use for the left arrow's state.
            if( (dt1 - dt.AddHours(-4)).TotalSeconds > 360 && sObj.nLeftPos == 0 )
            {
                  RmLeftarrow.IsEnabled = false ;
                  byte[] f = System.Text.Encoding.Unicode.GetBytes("0");
                  cpds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
                  cpds.cbData = f.Length + 2;
                  
                  Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 2), ref cpds); 
            }
          }
          
          // 拖拉捲軸更新時間刻度，影像列表，游標
          public void ScrowLeftBarUpdate(RMPB_OBJ i)
          {
            // The window end becomes two hours after the requested time. Both edges are found by
            // walking left, then the labels and bands are redrawn and the cursor and played bar
            // follow. Arrow states are reported to MainHandle as they change.
            DateTime dt;

            iObj.SDfName        = i.SDfName;
            iObj.WantPlayfName  = i.WantPlayfName;

            // The requested time also becomes the played bar's start.
            sObj.sPlayFile      = i.WantPlayfName;
			
            // Takes the last 17-character timestamp in WantPlayfName and adds 120 minutes, which
            // puts the requested time in the middle of the window.
            dt = StringToDateTime(i.WantPlayfName.Substring(i.WantPlayfName.Length -  26, 17), 120);
            
            TimeScaleValue(dt);
            
            COPYDATASTRUCT cpds = new COPYDATASTRUCT() ;
            cpds.dwData  = IntPtr.Zero;
            
            // The right arrow is enabled and "1" is sent with the base value plus 4, the right
            // arrow's message.
            RmRightarrow.IsEnabled = true ;
               
            byte[] f = System.Text.Encoding.Unicode.GetBytes("1");
            cpds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
            cpds.cbData = f.Length + 2;
            
            Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 4), ref cpds); 

            // Keeps nRightPos on a real entry before the search starts.
            if( sObj.nRightPos >= iObj.SDfName.Length )
              sObj.nRightPos = iObj.SDfName.Length - (26 + sObj.nAffixesPos) ; 
              
            int i1 = sObj.nRightPos;

            // Walks left to the newest entry not later than dt whose field at offset 18 matches
            // the 4 characters found 8 from the end of WantPlayfName, which is offset 18 in a
            // 26-character name. The loop ends at index 0 without testing that entry.
            for (; i1 > 0; i1 -= 26 + sObj.nAffixesPos)
            {
               if ( String.Compare(iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), dt.ToString("yy-MM-dd_HH-mm-ss"))  <= 0 && 
               	     i.WantPlayfName.Substring(i.WantPlayfName.Length - 8, 4) == iObj.SDfName.Substring(i1 + 18 + sObj.nAffixesPos, 4))
                {
                    break;
                }
            }

            // If the search moved at most one stride, or the entry found starts more than 310 s
            // before dt, that entry becomes the right edge; otherwise the entry after it does.
            if( sObj.nRightPos <= (i1 + (26 + sObj.nAffixesPos)) )
              sObj.nRightPos = i1 ;
            else if( ( dt - StringToDateTime( iObj.SDfName.Substring(i1+ sObj.nAffixesPos,17),0 )).TotalSeconds > 310 )
              sObj.nRightPos = i1;
            else
              sObj.nRightPos = i1 + (26 + sObj.nAffixesPos) ;
            
            // Left edge: from the current nLeftPos, walk left to the first entry not later than dt
            // minus four hours. The edge only moves left or stays, and it ends at 0 when no entry
            // qualifies.
            for (i1 = sObj.nLeftPos; i1 > 0; i1 -= 26 + sObj.nAffixesPos)
            {
                if ( String.Compare( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), dt.AddHours(-4).ToString("yy-MM-dd_HH-mm-ss")) <= 0 ) 
                    break;
            }

            sObj.nLeftPos = i1 ;

            // If the left edge passed the right one, the search restarts one entry left of the
            // right edge. An entry more than 230 minutes before dt minus four hours counts as
            // outside the window, so the entry after it is taken. The labels are then redrawn for
            // the right-edge entry.
            if( sObj.nLeftPos > sObj.nRightPos )
            {
                sObj.nLeftPos = sObj.nRightPos - (26 + sObj.nAffixesPos);
                
                for (i1 = sObj.nLeftPos; i1 > 0; i1 -= 26 + sObj.nAffixesPos)
                {
                    if ( String.Compare( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), dt.AddHours(-4).ToString("yy-MM-dd_HH-mm-ss")) <= 0 ) 
                        break;
                }
                
                if( sObj.nLeftPos > sObj.nRightPos )
                  sObj.nLeftPos = sObj.nRightPos - (26 + sObj.nAffixesPos) ;
                else if ( ( dt.AddHours(-4) - StringToDateTime( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), 0 ) ).TotalMinutes > 230 )
                  sObj.nLeftPos = i1 + (26 + sObj.nAffixesPos) ;
                else
                  sObj.nLeftPos = i1 ;
                
                dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 );
                TimeScaleValue(dt);
                
            }
            else if( (dt - StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 )).TotalSeconds > 365 )
            {
               // When dt is more than 365 s past the right-edge entry, the window end snaps to
               // that entry and the left edge is searched again for the new dt.
               dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 );
               
               for (i1 = sObj.nLeftPos; i1 > 0; i1 -= 26 + sObj.nAffixesPos)
               {
                    if ( String.Compare(iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), dt.AddHours(-4).ToString("yy-MM-dd_HH-mm-ss")) <= 0 ) 
                        break;
               }
                
               if( sObj.nLeftPos > sObj.nRightPos )
                  sObj.nLeftPos = sObj.nRightPos - (26 + sObj.nAffixesPos) ;
               else if ( ( dt.AddHours(-4) - StringToDateTime( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), 0 ) ).TotalMinutes > 230 )
                  sObj.nLeftPos = i1 + (26 + sObj.nAffixesPos) ;
               else
                  sObj.nLeftPos = i1 ;
               
               dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 );
               TimeScaleValue(dt);

            } else if( (dt.AddHours(-4) - StringToDateTime( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), 0 )).TotalSeconds > 365)
            {
                // When entry i1 lies more than 365 s before the window start, the entry after it
                // becomes the left edge and the window end is set to four hours after that entry.
                sObj.nLeftPos = i1 + (26 + sObj.nAffixesPos);
                OutDebug(" ====> left: " + iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 17));
                dt = StringToDateTime(iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 17), 240 );
                OutDebug(" ====> " + dt.ToString("yy-MM-dd_HH-mm-ss"));
                TimeScaleValue(dt);
               
            } else  
                    sObj.nLeftPos = i1 ;

            // i1 at 0 or below means the search reached the front of the list, so the left arrow
            // is disabled and "0" is sent with the base value plus 2.
            if( i1 <= 0 )
            {
               sObj.nLeftPos = 0 ;
               RmLeftarrow.IsEnabled = false;
               f = System.Text.Encoding.Unicode.GetBytes("0");
               cpds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
               cpds.cbData = f.Length + 2;
                
               Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 2), ref cpds); 
            }
            
            // Bands are measured from dt minus four hours itself; strStartTime below is the same
            // time rounded down to five minutes.
            DrawMaskScale(dt.AddHours(-4));
            
            double nTotalSec = 0 ;
            
            if( String.IsNullOrEmpty(iObj.WantPlayfName) )
            {
                // Without a requested time, the cursor steps one cell to the right.
                Thickness tt = CursorPoint.Margin ;
                tt.Left += sObj.LatticeWidth ;
                CursorPoint.Margin = tt;
            }
            else
            {
                nTotalSec = 0 ;
                int diffMin   = dt.AddHours(-4).Minute / 5 * 5 ;
                strStartTime = dt.AddHours(-4).ToString("yy-MM-dd_HH") + "-" + diffMin.ToString().PadLeft(2, '0') + "-00" ;
                if( iObj.WantPlayfName.Contains("/") )
                    nTotalSec = ( DateTime.ParseExact( iObj.WantPlayfName.Substring(iObj.nAffixesPos,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
                else
                    nTotalSec = ( DateTime.ParseExact( iObj.WantPlayfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
                
                // Here the cursor is placed without the 5 px offset, and UpdateCursor with type 0
                // does not move it.
                CursorPoint.Margin = new Thickness(MaskScale.Width *  nTotalSec / 14400.0, 0, 0, 0);
            }
            
            UpdateCursor(iObj, 0);
          }
        
          
          // 點擊左箭頭時呼叫此函式
          private void RmLeftarrow_Click(object sender, RoutedEventArgs e)
          {
              // Handles the left arrow by moving the window back five minutes from the right-edge
              // entry. Both edges are recomputed, the labels and bands redrawn, and the cut
              // markers and range mask repositioned, followed by the cursor and played bar. The
              // click is ignored while the end marker is shown or the button is disabled.
              DateTime dt ;
              
              COPYDATASTRUCT cpds = new COPYDATASTRUCT() ;
              cpds.dwData  = IntPtr.Zero;

              if( EndMarker.Visibility == Visibility.Visible)
                  return ;
              
              if( !RmLeftarrow.IsEnabled )
                return ;
                 
              // The right arrow is enabled and "1" is sent with the base value plus 4.
              RmRightarrow.IsEnabled = true ;
                  
              byte[] f = System.Text.Encoding.Unicode.GetBytes("1");
              cpds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
              cpds.cbData = f.Length + 2;
              
              // 訊息告知遠端左箭頭被按下
              Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 4), ref cpds); 

              if( sObj.nRightPos >= iObj.SDfName.Length )
                  sObj.nRightPos = iObj.SDfName.Length - (26 + sObj.nAffixesPos) ;

              // The new window end is the right-edge entry's time minus 5 minutes, one cell
              // earlier.
              dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), -5 );
              TimeScaleValue(dt);
              
              int i = sObj.nRightPos;

              // Same leftward search as the scroll-bar update, but without the field match.
              for (; i > 0; i -= 26 + sObj.nAffixesPos)
              {
                  if ( String.Compare(iObj.SDfName.Substring(i + sObj.nAffixesPos, 17), dt.ToString("yy-MM-dd_HH-mm-ss"))  <= 0 ) 
                      break;
              }

              // Same right-edge choice as the scroll-bar update, with a 300 s limit.
              if( sObj.nRightPos <= ( i + (26 + sObj.nAffixesPos ) ) )
                sObj.nRightPos = i ;
              else if( ( dt - StringToDateTime( iObj.SDfName.Substring(i + sObj.nAffixesPos,17),0 )).TotalSeconds > 300 )
                sObj.nRightPos = i;
              else
                sObj.nRightPos = i + (26 + sObj.nAffixesPos) ;
              
              int i1 = sObj.nLeftPos;

              for (; i1 > 0; i1 -= 26 + sObj.nAffixesPos)
              {
                  if ( String.Compare( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), dt.AddHours(-4).ToString("yy-MM-dd_HH-mm-ss")) <= 0 ) 
                    break;
              }

              sObj.nLeftPos = i1 ;

              // If the left edge passed the right one, the search restarts one entry left of the
              // right edge, using the same 230-minute rule.
              if( sObj.nLeftPos > sObj.nRightPos )
              {
                sObj.nLeftPos = sObj.nRightPos - (26 + sObj.nAffixesPos);
                
                for (i1 = sObj.nLeftPos; i1 > 0; i1 -= 26 + sObj.nAffixesPos)
                {
                    if ( String.Compare( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), dt.AddHours(-4).ToString("yy-MM-dd_HH-mm-ss")) <= 0 ) 
                        break;
                }
                
                if( sObj.nLeftPos > sObj.nRightPos )
                  sObj.nLeftPos = sObj.nRightPos - (26 + sObj.nAffixesPos) ;
                else if ( ( dt.AddHours(-4) - StringToDateTime( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), 0 ) ).TotalMinutes > 230 )
                  sObj.nLeftPos = i1 + (26 + sObj.nAffixesPos) ;
                else
                  sObj.nLeftPos = i1 ;
                
                OutDebug("  AAAAAA =>> " + sObj.nLeftPos.ToString() );
                dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 );
                TimeScaleValue(dt);

              }
              else if( (dt - StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 )).TotalSeconds > 365 )
              {
                 // When dt is more than 365 s past the right-edge entry, the window end snaps to
                 // that entry and the left edge is searched again.
                 dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 );
               
                for (i1 = sObj.nLeftPos; i1 > 0; i1 -= 26 + sObj.nAffixesPos)
                {
                    if ( String.Compare(iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), dt.AddHours(-4).ToString("yy-MM-dd_HH-mm-ss")) <= 0 ) 
                        break;
                }
                
                if( sObj.nLeftPos > sObj.nRightPos )
                  sObj.nLeftPos = sObj.nRightPos - (26 + sObj.nAffixesPos) ;
                else if ( ( dt.AddHours(-4) - StringToDateTime( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), 0 ) ).TotalMinutes > 230 )
                  sObj.nLeftPos = i1 + (26 + sObj.nAffixesPos) ;
                else
                  sObj.nLeftPos = i1 ;
                
                // If the left edge reached 0 and the right-edge timestamp sorts before entry 0's,
                // the right edge moves back one entry. The left edge is then searched from there,
                // stopping at dt minus four hours or where the field at offset 18 differs from the
                // following entry's.
                if( sObj.nLeftPos == 0 )
                {
                    if( String.Compare( iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 17)) < 0 )
                    {
                          sObj.nRightPos -= (26 + sObj.nAffixesPos) ;
                          dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 );
                      
                          for (i1 = sObj.nRightPos; i1 > 0; i1 -= 26 + sObj.nAffixesPos)
                          {
                              if ( String.Compare(iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), dt.AddHours(-4).ToString("yy-MM-dd_HH-mm-ss")) <= 0 ) 
                                  break;
                              
                              if( iObj.SDfName.Substring(i1 + sObj.nAffixesPos + 18 , 4) != iObj.SDfName.Substring(i1 + (26 + sObj.nAffixesPos) + sObj.nAffixesPos + 18 , 4) )
                              {
                                  // nLeftPos is 0 at this point, so += sets it to the entry after
                                  // i1. The three-way rule below then assigns nLeftPos again from
                                  // i1.
                                  sObj.nLeftPos += i1 + (26 + sObj.nAffixesPos);
                                  break;
                              }
                          }
                          
                          if( sObj.nLeftPos > sObj.nRightPos )
                            sObj.nLeftPos = sObj.nRightPos - (26 + sObj.nAffixesPos) ;
                          else if ( ( dt.AddHours(-4) - StringToDateTime( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), 0 ) ).TotalMinutes > 230 )
                            sObj.nLeftPos = i1 + (26 + sObj.nAffixesPos) ;
                          else
                            sObj.nLeftPos = i1 ;
                    }
                    
                    // If the left edge is still 0, the left arrow is disabled and "0" is sent with
                    // the base value plus 2.
                    if( sObj.nLeftPos == 0 )
                    {
                        RmLeftarrow.IsEnabled = false;
                        f = System.Text.Encoding.Unicode.GetBytes("0");
                        cpds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
                        cpds.cbData = f.Length + 2;
                    
                        Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 2), ref cpds); 
                    }
                }
                else
                {
                  
                  // Otherwise the labels follow the right-edge entry's time.
                  dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 );
                  TimeScaleValue(dt);
                }
                
                OutDebug("  BBBBBB =>> left: " + iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 22) + ", right: " + iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 22));

              } else if( (dt.AddHours(-4) - StringToDateTime( iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), 0 )).TotalSeconds > 365)
              {
                // The entry after i1 becomes the left edge, since i1 lies more than 365 s before
                // the window start; the labels follow the right-edge entry.
                sObj.nLeftPos = i1 + (26 + sObj.nAffixesPos);
                
                dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 );
                TimeScaleValue(dt);
                
                OutDebug("  CCCCCC =>> left: " + iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 22) + ", right: " + iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 22));

              }
              else
              {   
                  sObj.nLeftPos = i1 ;          
                  OutDebug("  DDDDDD =>> " + sObj.nLeftPos.ToString() + ", " + sObj.nRightPos.ToString());
              }
                
             if( i1 <= 0 )
             {
               sObj.nLeftPos = 0 ;
               RmLeftarrow.IsEnabled = false;
               f = System.Text.Encoding.Unicode.GetBytes("0");
               cpds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
               cpds.cbData = f.Length + 2;
                
               Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 2), ref cpds); 
             }

              // At index 0 the bands start from entry 0's own time instead of from dt minus four
              // hours.
              if( sObj.nLeftPos == 0 )
                    DrawMaskScale( StringToDateTime( iObj.SDfName.Substring(sObj.nLeftPos + sObj.nAffixesPos, 17), 0) );
              else
                    DrawMaskScale(dt.AddHours(-4));

              // 當起始標記有設定時
              if( !String.IsNullOrEmpty( iObj.DnStartfName ) )
              {
                  // Offset of the start mark in seconds. The window start here is the right-edge
                  // time with its seconds zeroed (15 characters kept plus "00"), minus 240
                  // minutes. Example: "…_14-37-22" becomes 14:37:00, so the window starts at
                  // 10:37:00 and a start mark at 11:07:00 gives 1800 s.
                  double nTotalSec = ( DateTime.ParseExact( iObj.DnStartfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos+sObj.nAffixesPos,15) + "00", -240) ).TotalSeconds ;
                  
                  // A start mark before the window hides the start visuals. If an end mark exists
                  // after the left-edge entry's time, the range mask then starts at the scale's
                  // left edge.
                  if( nTotalSec < 0 )
                  {
                     StartMarker.Visibility = Visibility.Hidden ;
                     StartShears.Visibility = Visibility.Hidden ; 

                     if( !String.IsNullOrEmpty( iObj.DnEndfName ) )
                     {
                        if( String.Compare( iObj.DnEndfName.Substring(0,17), iObj.SDfName.Substring(sObj.nLeftPos+sObj.nAffixesPos,15) + "00") > 0 )
                        {
                            ShearsMaskRange.Visibility = Visibility.Visible;
                            ShearsMaskRange.Margin     = new Thickness(0, -36, 0 , 0);
                        }
                     }
                      
                  }
                  else
                  {
                      // StartShears sits 33 px and StartMarker 5 px left of the mark's pixel
                      // offset, both at top -36.
                      StartShears.Visibility = Visibility.Visible;
                      StartMarker.Visibility = Visibility.Visible;
                    
                      StartShears.Margin = new Thickness(MaskScale.Width * nTotalSec / 14400.0 - 33, -36, 0 ,0 );
                      StartMarker.Margin = new Thickness(MaskScale.Width * nTotalSec / 14400.0 - 5, -36, 0 ,0);
                      
                      if( !String.IsNullOrEmpty( iObj.DnEndfName ) )
                      {
                        // The range mask follows StartMarker only while the start lies inside the
                        // four-hour window.
                        if( nTotalSec < 14400.0 )
                        {
                            ShearsMaskRange.Visibility = Visibility.Visible;
                            ShearsMaskRange.Margin     = StartMarker.Margin;
                        }    
                        else
                            ShearsMaskRange.Visibility = Visibility.Hidden;
                      }
                      
                  }
              }
                  
              if( !String.IsNullOrEmpty(iObj.DnEndfName) )
              {
                  // Offset of the end mark, measured from the same window start as the start mark.
                  double nTotalSec = ( DateTime.ParseExact( iObj.DnEndfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos+sObj.nAffixesPos,15) + "00", -240) ).TotalSeconds ;
                  
                  if( nTotalSec < 0 )
                  {
                     EndMarker.Visibility = Visibility.Hidden ;
                     EndShears.Visibility = Visibility.Hidden ;                     
                  }
                  else
                  {
                     CursorPoint.Visibility = Visibility.Visible;
                     EndMarker.Visibility   = Visibility.Visible;
                     EndShears.Visibility   = Visibility.Visible;
                     
                     // This copies EndMarker's margin before the next lines update it; after this
                     // block the cursor is set again to the new margin.
                     CursorPoint.Margin =  EndMarker.Margin ;
                     EndShears.Margin   = new Thickness(MaskScale.Width * nTotalSec / 14400.0 + 5.5, -36, 0, 0);
                     EndMarker.Margin   = new Thickness(MaskScale.Width * nTotalSec / 14400.0 + 5.5, -36, 0, 0);
                    
                  }

                  // The range width runs from the start mark, or from the left-edge entry when the
                  // start is earlier, to the end mark, plus half a cell. A width of zero or less
                  // hides the mask.
                  if( ShearsMaskRange.Visibility == Visibility.Visible)
                  {
                        double nTotalSec1 = 0 ;
                        
                        if( String.Compare(  iObj.DnStartfName.Substring(0,17), iObj.SDfName.Substring(sObj.nLeftPos+sObj.nAffixesPos,15) + "00" ) > 0 )
                              nTotalSec1 = ( DateTime.ParseExact( iObj.DnEndfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) -  DateTime.ParseExact(  iObj.DnStartfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
                        else    
                              nTotalSec1 = ( DateTime.ParseExact( iObj.DnEndfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) -  StringToDateTime(iObj.SDfName.Substring(sObj.nLeftPos+sObj.nAffixesPos,15) + "00", 0) ).TotalSeconds ;

                        if( nTotalSec1 > 0 )
                              ShearsMaskRange.Width = ( MaskScale.Width * nTotalSec1 / 14400.0 + sObj.LatticeWidth / 2.0 ) ;
                        else    
                              ShearsMaskRange.Visibility = Visibility.Hidden ;
                  }
                      
            }

            // With an end mark shown, the cursor sits on it. Otherwise it goes to the requested
            // time and is made visible only when that time lies inside the window.
            if( EndMarker.Visibility == Visibility.Visible)
              CursorPoint.Margin = EndMarker.Margin;
            else
            {   
                int diffMin   = dt.AddHours(-4).Minute / 5 * 5 ;
                strStartTime = dt.AddHours(-4).ToString("yy-MM-dd_HH") + "-" + diffMin.ToString().PadLeft(2, '0') + "-00" ;
                double nTotalSec = 0 ;
                
                if( iObj.WantPlayfName.Contains("/") )
                    nTotalSec = ( DateTime.ParseExact( iObj.WantPlayfName.Substring(iObj.nAffixesPos,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
                else
                    nTotalSec = ( DateTime.ParseExact( iObj.WantPlayfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
                
                if( nTotalSec > 0 && nTotalSec < 14400 )
                    CursorPoint.Visibility = Visibility.Visible ;
                    
                CursorPoint.Margin = new Thickness(MaskScale.Width *  nTotalSec / 14400.0 - 5, 0, 0, 0);
            }
            
            // Repaints the played bar; UpdateCursor itself returns early while the range mask is
            // visible.
            UpdateCursor(iObj, 0);
          }

          // 拖拉右捲軸時呼叫此函式
          public void ScrowRightBarUpdate(RMPB_OBJ i)
          {
            // Handles a right scroll-bar move. The window end becomes two hours after the
            // requested time, capped at the newest entry, and both edges are found by walking
            // right. The right arrow is disabled once the newest entry is reached, and the method
            // finishes with UpdateCursor type 1, which also moves the cursor.
            DateTime dt ;

            iObj.SDfName        = i.SDfName;
            iObj.WantPlayfName  = i.WantPlayfName;
            sObj.sPlayFile      = i.WantPlayfName;
            
            dt = StringToDateTime(i.WantPlayfName.Substring(i.WantPlayfName.Length - 26, 17), 120);
            
            // Timestamps sort as strings, so when the newest entry is earlier than dt, dt drops to
            // that entry's time.
            if( String.Compare(iObj.SDfName.Substring(iObj.SDfName.Length - 26, 17), dt.ToString("yy-MM-dd_HH-mm-ss"))  < 0 )  
              dt = StringToDateTime(iObj.SDfName.Substring(iObj.SDfName.Length - 26, 17), 0);

            COPYDATASTRUCT cpds = new COPYDATASTRUCT() ;
            cpds.dwData  = IntPtr.Zero;
            
            // The left arrow is enabled and "1" is sent with the base value plus 2.
            RmLeftarrow.IsEnabled = true ;
               
            byte[] f = System.Text.Encoding.Unicode.GetBytes("1");
            cpds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
            cpds.cbData = f.Length + 2;
            
            Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 2), ref cpds); 

            if( sObj.nRightPos >= iObj.SDfName.Length )
              sObj.nRightPos = iObj.SDfName.Length - (26 + sObj.nAffixesPos) ;

            int i1 = sObj.nRightPos ;
            
            // Walks right to the first entry at or after dt, stopping at the last entry's index.
            for (i1 = sObj.nRightPos; i1 < iObj.SDfName.Length - (26 + sObj.nAffixesPos); i1 += 26 + sObj.nAffixesPos)
            {
                if ( String.Compare(iObj.SDfName.Substring(i1 + sObj.nAffixesPos, 17), dt.ToString("yy-MM-dd_HH-mm-ss"))  >= 0 ) 
                    break;
            }
            
            // If that entry starts more than 350 s after the current right edge, the entry before
            // it becomes the right edge; otherwise the entry itself does.
            if( i1 >= iObj.SDfName.Length )
              sObj.nRightPos = iObj.SDfName.Length - (26 + sObj.nAffixesPos);
            else if( ( StringToDateTime(iObj.SDfName.Substring(i1 + sObj.nAffixesPos,17), 0) - StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos+sObj.nAffixesPos,17),0) ).TotalSeconds > 350 )
              sObj.nRightPos = i1 - (26 + sObj.nAffixesPos) ;
            else
              sObj.nRightPos = i1  ;
              
              
              dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 );
              
              // Reaching the last entry disables the right arrow and sends "0" with the base value
              // plus 4; the unmanaged copy is then freed.
              if( i1 >= iObj.SDfName.Length - (26 + sObj.nAffixesPos) )
              {  
               RmRightarrow.IsEnabled = false;
               f = System.Text.Encoding.Unicode.GetBytes("0");
               cpds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
               cpds.cbData = f.Length + 2;
                
               Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 4), ref cpds); 
               
               System.Runtime.InteropServices.Marshal.FreeCoTaskMem( cpds.lpData );
              }
              
              TimeScaleValue(dt);
            
            int i2;

            // Left edge: walk right from the current nLeftPos to the first entry at or after dt
            // minus four hours, then take the entry before it, pinned at 0.
            for (i2 = sObj.nLeftPos; i2 < iObj.SDfName.Length - (26 + sObj.nAffixesPos); i2 += 26 + sObj.nAffixesPos)
            {
                if ( String.Compare(iObj.SDfName.Substring(i2 + sObj.nAffixesPos, 17), dt.AddHours(-4).ToString("yy-MM-dd_HH-mm-ss")) >= 0 )             
                    break;
            }
            
            sObj.nLeftPos = i2 - (26 + sObj.nAffixesPos) ;
            if( sObj.nLeftPos < 0 )
               sObj.nLeftPos = 0 ;

            double nTotalSec = 0;
            
            DrawMaskScale(dt.AddHours(-4));
            
            // 當結束標記有設定時
            if( !String.IsNullOrEmpty( iObj.DnEndfName ) )
            {
                // Offset of the end mark from the left-edge entry's time with seconds zeroed. Here
                // it only decides the cursor's visibility; the end marker is not moved.
                nTotalSec = ( DateTime.ParseExact( iObj.DnEndfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - StringToDateTime(iObj.SDfName.Substring(sObj.nLeftPos+sObj.nAffixesPos,15) + "00", 0) ).TotalSeconds ;
                
                if( nTotalSec >= 0 )
                {
                  CursorPoint.Visibility = Visibility.Visible;
                }
            }
            
            if( String.IsNullOrEmpty(iObj.WantPlayfName) )
            {
                // Without a requested time, the cursor steps one cell to the left.
                Thickness tt = CursorPoint.Margin ;
                tt.Left -= sObj.LatticeWidth ;
                CursorPoint.Margin = tt;

            }
            else
            {
                nTotalSec = 0 ;
                int diffMin   = dt.AddHours(-4).Minute / 5 * 5 ;
                strStartTime = dt.AddHours(-4).ToString("yy-MM-dd_HH") + "-" + diffMin.ToString().PadLeft(2, '0') + "-00" ;
                
                if( iObj.WantPlayfName.Contains("/") )
                    nTotalSec = ( DateTime.ParseExact( iObj.WantPlayfName.Substring(iObj.nAffixesPos,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
                else
                    nTotalSec = ( DateTime.ParseExact( iObj.WantPlayfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
                
                // A requested time before the window hides the cursor.
                if( nTotalSec > 0  )
                {
                    CursorPoint.Visibility = Visibility.Visible;
                    CursorPoint.Margin = new Thickness(MaskScale.Width * nTotalSec / 14400.0, 0, 0, 0) ;
                }
                else
                  CursorPoint.Visibility = Visibility.Hidden;
            }
            
            // Type 1 also places the cursor, with the 5 px offset, at the requested time.
            UpdateCursor(iObj, 1);
          }
          
          // 點擊右箭頭時呼叫此函式
          private void RmRightarrow_Click(object sender, RoutedEventArgs e)
          {
            // Handles the right arrow by moving forward five minutes from the right-edge entry,
            // otherwise following the same steps as the left arrow. It is ignored while the end
            // marker is shown and does not test its own IsEnabled.
            if( EndMarker.Visibility == Visibility.Visible)
              return ;
            
            bool bFlag = false ;
            
            COPYDATASTRUCT cpds = new COPYDATASTRUCT() ;
            cpds.dwData  = IntPtr.Zero;          

            RmLeftarrow.IsEnabled = true ;
            byte[] f = System.Text.Encoding.Unicode.GetBytes("1");
            cpds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
            cpds.cbData = f.Length + 2;
            
            Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 2), ref cpds); 

              if( sObj.nRightPos >= iObj.SDfName.Length )
                  sObj.nRightPos = iObj.SDfName.Length - (26 + sObj.nAffixesPos) ;
              
              // The target end is the right-edge entry's time plus 5 minutes.
              DateTime dt = StringToDateTime(iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 5 );
              int i = sObj.nRightPos ;
              
              for (i = sObj.nRightPos; i < iObj.SDfName.Length - (26 + sObj.nAffixesPos); i += 26 + sObj.nAffixesPos)
              {
                  if ( String.Compare(iObj.SDfName.Substring(i + sObj.nAffixesPos, 17), dt.ToString("yy-MM-dd_HH-mm-ss"))  >= 0 ) 
                      break;
              }
              
              // The right edge becomes the first entry at or after the target, or the last entry
              // if none is found.
              sObj.nRightPos = i ;
              
              if( i >= iObj.SDfName.Length - (26 + sObj.nAffixesPos) )
              {
                  RmRightarrow.IsEnabled = false;
                  f = System.Text.Encoding.Unicode.GetBytes("0");
                  cpds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(f));
                  cpds.cbData = f.Length + 2;
                
                  Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, (uint)(260046848 + 4), ref cpds); 
                  
                  System.Runtime.InteropServices.Marshal.FreeCoTaskMem( cpds.lpData );
              }
              
              // The labels use the target time dt, not the right-edge entry's time.
              TimeScaleValue(dt);
            
            for (i = sObj.nLeftPos; i < iObj.SDfName.Length - (26 + sObj.nAffixesPos); i += 26 + sObj.nAffixesPos)
            {
                if ( String.Compare(iObj.SDfName.Substring(i + sObj.nAffixesPos, 17), dt.AddHours(-4).ToString("yy-MM-dd_HH-mm-ss")) >= 0 )                     
                    break;
            }
            
            // The left edge is the entry before the first one at or after dt minus four hours.
            sObj.nLeftPos = i - (26 + sObj.nAffixesPos) ;

            if( sObj.nLeftPos < 0 )
               sObj.nLeftPos = 0 ;
           
            DrawMaskScale(dt.AddHours(-4));

           if( !String.IsNullOrEmpty( iObj.DnStartfName ) )
           {
                  // The start mark is handled exactly as in the left-arrow handler.
                  double nTotalSec = ( DateTime.ParseExact( iObj.DnStartfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos+sObj.nAffixesPos,15) + "00", -240) ).TotalSeconds ;
                  
                  if( nTotalSec < 0 )
                  {
                     StartMarker.Visibility = Visibility.Hidden ;
                     StartShears.Visibility = Visibility.Hidden ;                     
                     
                     if( !String.IsNullOrEmpty( iObj.DnEndfName ) )
                     {
                        if( String.Compare( iObj.DnEndfName.Substring(0,17), iObj.SDfName.Substring(sObj.nLeftPos+sObj.nAffixesPos,15) + "00") > 0 )
                        {
                            ShearsMaskRange.Visibility = Visibility.Visible;
                            ShearsMaskRange.Margin = new Thickness(0, -36, 0 , 0);
                        }
                     }
                  }
                  else
                  {
                      StartShears.Visibility = Visibility.Visible;
                      StartMarker.Visibility = Visibility.Visible;
                    
                      StartShears.Margin = new Thickness(MaskScale.Width * nTotalSec / 14400.0 - 33, -36, 0 ,0 );
                      StartMarker.Margin = new Thickness(MaskScale.Width * nTotalSec / 14400.0 - 5, -36, 0 ,0);
                      
                      if( !String.IsNullOrEmpty( iObj.DnEndfName ) )
                      {
                        if( nTotalSec < 14400 )
                        {
                            ShearsMaskRange.Visibility = Visibility.Visible;
                            ShearsMaskRange.Margin     = StartMarker.Margin;
                        }    
                        else
                            ShearsMaskRange.Visibility = Visibility.Hidden;
                      }
                      
                  }
              }
           
              if( !String.IsNullOrEmpty(iObj.DnEndfName) )
              {
                  // The end mark is handled as in the left-arrow handler, but the cursor margin is
                  // not copied here.
                  double nTotalSec = ( DateTime.ParseExact( iObj.DnEndfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos+sObj.nAffixesPos,15) + "00", -240) ).TotalSeconds ;
                  
                  if( nTotalSec < 0 )
                  {
                     EndShears.Visibility = Visibility.Hidden ;
                     EndMarker.Visibility = Visibility.Hidden ;                     
                  }
                  else
                  {
                     CursorPoint.Visibility = Visibility.Visible;
                     EndShears.Visibility   = Visibility.Visible;
                     EndMarker.Visibility   = Visibility.Visible;
                     EndShears.Margin = new Thickness(MaskScale.Width * nTotalSec / 14400.0 + 5.5, -36, 0, 0);
                     EndMarker.Margin = new Thickness(MaskScale.Width * nTotalSec / 14400.0 + 5.5, -36, 0, 0);
                  }

                  if( ShearsMaskRange.Visibility == Visibility.Visible)
                  {
                      double nTotalSec1 = 0 ;
                        
                      if( String.Compare(  iObj.DnStartfName.Substring(0,17), iObj.SDfName.Substring(sObj.nLeftPos+sObj.nAffixesPos,15) + "00" ) > 0 )
                              nTotalSec1 = ( DateTime.ParseExact( iObj.DnEndfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) -  DateTime.ParseExact(  iObj.DnStartfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
                      else    
                              nTotalSec1 = ( DateTime.ParseExact( iObj.DnEndfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) -  StringToDateTime(iObj.SDfName.Substring(sObj.nLeftPos+sObj.nAffixesPos,15) + "00", 0) ).TotalSeconds ;

                      if( nTotalSec1 > 0 )
                              ShearsMaskRange.Width = ( MaskScale.Width * nTotalSec1 / 14400.0 + sObj.LatticeWidth / 2.0 ) ;
                      else    
                              ShearsMaskRange.Visibility = Visibility.Hidden ;
                  }
              }

            if( EndMarker.Visibility == Visibility.Visible)
            {
              CursorPoint.Margin = EndMarker.Margin;

            }
            else
            {
                int diffMin   = dt.AddHours(-4).Minute / 5 * 5 ;
                double nTotalSec = 0 ;
                
                strStartTime = dt.AddHours(-4).ToString("yy-MM-dd_HH") + "-" + diffMin.ToString().PadLeft(2, '0') + "-00" ;
                
                if( iObj.WantPlayfName.Contains("/") )
                    nTotalSec = ( DateTime.ParseExact( iObj.WantPlayfName.Substring(iObj.nAffixesPos,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
                else
                    nTotalSec = ( DateTime.ParseExact( iObj.WantPlayfName.Substring(0,17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) ).TotalSeconds ;
                
                if( nTotalSec > 0 )
                {
                   // bFlag is set when dt is less than 365 s after the right-edge entry and that
                   // entry is not the last one. In that case the cursor keeps its place and
                   // UpdateCursor is skipped.
                   if( ( dt - StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 )).TotalSeconds < 365  && 
                       ( dt - StringToDateTime( iObj.SDfName.Substring(sObj.nRightPos + sObj.nAffixesPos, 17), 0 )).TotalSeconds > 0  &&
                       ( sObj.nRightPos != iObj.SDfName.Length - (26 + sObj.nAffixesPos) ) )
                         bFlag = true ;
                   else
                        bFlag = false ;
                    
                    CursorPoint.Visibility = Visibility.Visible;

                    if( !bFlag )
                        CursorPoint.Margin = new Thickness(MaskScale.Width *  nTotalSec / 14400.0 - 5 , 0, 0, 0);
                }
                else
                {
                    CursorPoint.Visibility = Visibility.Hidden;
                }
            }
            
            if( !bFlag )
              UpdateCursor(iObj, 0);
          }
          
          
          // 游標跳動
          private void MaskScale_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
          {
            // Handles a click on the scale. The click's x becomes a scale offset and is checked
            // against the gray bands. Unless it falls inside a band, or State bit 4194304 is set,
            // it is turned into a time that becomes WantPlayfName and is sent to MainHandle. The
            // cursor follows the click whenever no end mark is set, even inside a band.
            byte[]             f;
            COPYDATASTRUCT     cpds = new COPYDATASTRUCT();
            
            Point mousePoint = e.GetPosition((IInputElement)this);
            // Despite its name, this is a pixel offset on the scale: the control x minus two
            // cells, plus 2 px. Example: with a cell of 18.46 px and x = 200, the offset is 200 -
            // 36.92 + 2 = 165.08.
            double lSeconds = mousePoint.X - 2.0 * sObj.LatticeWidth + 2 ;
            bool   bFlag = true ;
            
            // Scans the bands until the first slot with an end of 0, which marks the end of the
            // stored list.
            for( UInt32 i = 0 ; i < 65535 ; i ++ )
            {
                  if( sObj.stMarkTag[i] < 0 || sObj.etMarkTag[i] <= 0 )
                    break;
                    
                  // A band's pixel range is seconds * MaskScale.Width / 14400; any hit clears
                  // bFlag.
                  if( lSeconds >= ( double )(sObj.stMarkTag[i] * MaskScale.Width) / 14400.0 &&
                      lSeconds <= ( double )(sObj.etMarkTag[i] * MaskScale.Width) / 14400.0 )
                      bFlag = false ;
            }
            
            if( String.IsNullOrEmpty(iObj.DnEndfName) )
            {
                CursorPoint.Visibility = Visibility.Visible;
                // The cursor is drawn 7 px left of the click offset.
                CursorPoint.Margin     = new Thickness(lSeconds - 7, 0, 0, 0);
            }
           
            if( bFlag && ( iObj.State & 4194304 ) != 4194304 )
            {
                // The time is the window start plus 14400 * offset / width seconds. Example: width
                // 886.15 and offset 165.08 give about 2682 s, so a window start of 10:35:00 yields
                // 11:19:42.
                iObj.WantPlayfName = DateTime.ParseExact( strStartTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture).AddSeconds( ( 14400.0 * lSeconds) / MaskScale.Width).ToString("yy-MM-dd_HH-mm-ss");
                f = System.Text.Encoding.Unicode.GetBytes( iObj.WantPlayfName );
                cpds.dwData  = (IntPtr)0;
                cpds.lpData  = Marshal.StringToCoTaskMemUni( System.Text.Encoding.Unicode.GetString(f) );
                cpds.cbData  = f.Length + 2;

                // This wParam differs from the base value used for the arrow and cut messages, and
                // the payload is the time string itself.
                Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, 196100096u, ref cpds) ;

                // The unmanaged copy is freed once SendMessage returns.
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem( cpds.lpData );

            }

          }
    }
}
