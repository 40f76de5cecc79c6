using Xunit;

namespace Tests
{
    // UiRemote's TL runs without WPF. The root.lst checks live in UiRemote.Main (a WPF UserControl)
    // and cannot run under Mono.
    public class UiRemoteTests
    {
        [Theory]
        [InlineData("0A1x", "0A2x")]   // plain step of the third character
        [InlineData("0A9x", "0AAx")]   // 9 goes on to A
        [InlineData("0AZx", "0B0x")]   // Z carries into the second character
        [InlineData("ZZZx", "0001")]   // all three wrap, the fourth marks the rollover
        public void AddAffixes_StepsTheBase36Code(string code, string next)
        {
            Assert.Equal(next, UiRemote.TL.AddAffixes(code));
        }
    }
}
