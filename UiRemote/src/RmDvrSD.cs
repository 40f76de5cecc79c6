/*
 * Holds a dialog and a list of strings together as one value type.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace UiRemote
{
	public struct RmDvrSD
	{
		public PrilaVia.UI.AppDialog app;
		public List<string> AllFile;
	};
}
