// Stand-in for Windows Media Player's COM interop (WMPLib), which no package registry serves and
// which needs Windows. It holds only the members that AddVoteOptionsForm and AddMessageOptionsForm
// call: it keeps the URL and whether it is playing, and plays no sound. On Windows the interop
// made from the system's wmp.dll takes its place.
namespace WMPLib
{
    public class WindowsMediaPlayer
    {
        public string URL { get; set; }

        public PlayerControls controls { get; } = new PlayerControls();
    }

    public class PlayerControls
    {
        public bool IsPlaying { get; private set; }

        public void play()
        {
            IsPlaying = true;
        }

        public void stop()
        {
            IsPlaying = false;
        }
    }
}
