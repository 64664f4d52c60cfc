/*
 * Maps a point's visible state to a panel control key code. GetKey returns a key only for the
 * Mute, Reset, Resound and Silence states, and None for every other state.
 */
namespace Advanced.Domain
{
    public class ControlKey
    {
        public enum Key
        {
            None = 0,
            Reset = 2,
            Mute = 4,
            DisableFire = 8,
            Evacuate = 16,
            /// <summary>
            /// Silence and Resound add the Evacuate bit 16 to a base key bit, which gives 18 and
            /// 20.
            /// </summary>
            Silence = 2 + 16,
            Resound = 4 + 16,
        };

        public static ControlKey.Key GetKey( Point.VisibleState visibleState )
        {
            ControlKey.Key key = ControlKey.Key.None;

            if ( visibleState == Point.VisibleState.Mute )
            {
                key = ControlKey.Key.Mute;
            }
            else if ( visibleState == Point.VisibleState.Reset )
            {
                key = ControlKey.Key.Reset;
            }
            else if ( visibleState == Point.VisibleState.Resound )
            {
                key = ControlKey.Key.Resound;
            }
            else if ( visibleState == Point.VisibleState.Silence )
            {
                key = ControlKey.Key.Silence;
            }

            return key;
        }
    }
}
