/*
 * Holds the state of two start-menu option rows, background and sounds. Each packs its choice and
 * a highlight flag into one integer, iActive, as choice * 2 + flag. An odd iActive means the row
 * is the focused line: its highlighted texture is chosen and its position moves up and left by
 * vHighlightOffset. ChangeActiveLine flips only the flag. ChangeActiveOption cycles through the
 * choices only while the flag is set, and keeps it set. StartMenuState loads the textures, sets
 * the positions and calls these methods from its input handling.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ASLibrary;

namespace PuzzleDrop
{
    /// <summary>
    /// Members are 0 to 3 in this order, so OptionsBackground.iActive spans 0 to 7; these numbers
    /// are also what StartMenuState stores in OurGame.optOptions.iBackground.
    /// </summary>
    public enum eBackgrounds
    {
        EmbossedWB,
        Embossed,
        Light,
        None
    }

    public class OptionsBackground
    {
        /// <summary>
        /// Packed as background * 2 + highlight bit: 4 is Light shown plain, 5 is Light highlighted
        /// and 7 is None highlighted.
        /// </summary>
        public int iActive;
        public Texture2D txEmbossedNormal;
        public Texture2D txEmbossedActive;
        public Texture2D txEmbossedWBNormal;
        public Texture2D txEmbossedWBActive;
        public Texture2D txLightNormal;
        public Texture2D txLightActive;
        public Texture2D txNoneNormal;
        public Texture2D txNoneActive;
        public Color cColor;
        /// <summary>
        /// Raw position before any highlight shift; writing it directly or through vPosition stores
        /// the same value.
        /// </summary>
        public Vector2 _vPosition;
        public Vector2 vPosition
        {
            get
            {
                // The four tests together match every odd value from 1 to 7, so a highlighted row
                // is drawn 15 pixels up and left; e.g. _vPosition (496, 369) with iActive 5 reads
                // back as (481, 354).
                if ((iActive == (int)eBackgrounds.Light*2+1) || (iActive == (int)eBackgrounds.Embossed*2+1) || (iActive == (int)eBackgrounds.EmbossedWB * 2 + 1) || (iActive == (int)eBackgrounds.None * 2 + 1))
                {
                    return (_vPosition - vHighlightOffset);
                }

                return _vPosition;
            }
            set
            {
                _vPosition = value;
            }
        }
        /// <summary>
        /// Can be changed per instance; a zero offset keeps highlighted and plain rows at the same
        /// spot.
        /// </summary>
        public Vector2 vHighlightOffset = new Vector2(15, 15);
        public OptionsBackground()
        {
            vPosition = Vector2.Zero;
            // Starts as Light, not highlighted (4); StartMenuState sets the same value again after
            // creating it.
            iActive = (int)eBackgrounds.Light * 2;
            cColor = Color.White;
        }
        public Texture2D GetActiveTexture()
        {
            switch (iActive)
            {
                case (int)eBackgrounds.Light * 2:
                    return txLightNormal;
                case (int)eBackgrounds.Light * 2 + 1:
                    return txLightActive;
                case (int)eBackgrounds.Embossed * 2:
                    return txEmbossedNormal;
                case (int)eBackgrounds.Embossed * 2 + 1:
                    return txEmbossedActive;
                case (int)eBackgrounds.EmbossedWB * 2:
                    return txEmbossedWBNormal;
                case (int)eBackgrounds.EmbossedWB * 2 + 1:
                    return txEmbossedWBActive;
                case (int)eBackgrounds.None * 2:
                    return txNoneNormal;
                case (int)eBackgrounds.None * 2 + 1:
                    return txNoneActive;
                // Values outside 0 to 7 fall back to the highlighted None texture.
                default:
                    return txNoneActive;
            }
        }
        /// <summary>
        /// Flips the highlight bit of the current choice, e.g. 4 becomes 5 and 5 becomes 4; values
        /// outside 0 to 7 are left unchanged. StartMenuState calls it once on the row being left
        /// and once on the row being entered.
        /// </summary>
        public void ChangeActiveLine()
        {
            
            if (iActive == (int)eBackgrounds.Light * 2 + 1)
            {
                iActive = (int)eBackgrounds.Light * 2;
                return;
            }
            if (iActive == (int)eBackgrounds.Light * 2)
            {
                iActive = (int)eBackgrounds.Light * 2 + 1;
                return;
            }
            if (iActive == (int)eBackgrounds.Embossed * 2 + 1)
            {
                iActive = (int)eBackgrounds.Embossed * 2;
                return;
            }
            if (iActive == (int)eBackgrounds.Embossed * 2)
            {
                iActive = (int)eBackgrounds.Embossed * 2 + 1;
                return;
            }
            if (iActive == (int)eBackgrounds.EmbossedWB * 2 + 1)
            {
                iActive = (int)eBackgrounds.EmbossedWB * 2;
                return;
            }
            if (iActive == (int)eBackgrounds.EmbossedWB * 2)
            {
                iActive = (int)eBackgrounds.EmbossedWB * 2 + 1;
                return;
            }
            if (iActive == (int)eBackgrounds.None * 2 + 1)
            {
                iActive = (int)eBackgrounds.None * 2;
                return;
            }
            if (iActive == (int)eBackgrounds.None * 2)
            {
                iActive = (int)eBackgrounds.None * 2 + 1;
                return;
            }

        }
        /// <summary>
        /// Moves to the next choice only when the row is highlighted (odd iActive), keeps the
        /// highlight bit set, and returns the new choice. Left steps Embossed, EmbossedWB, Light,
        /// None and back to Embossed; right runs that cycle in reverse.
        /// </summary>
        public eBackgrounds ChangeActiveOption(int direction)
        {
            switch (direction)
            {
                case (int)eDirection.kLeft:
                    if (iActive == (int)eBackgrounds.Embossed * 2 + 1)
                    {
                        iActive = (int)eBackgrounds.EmbossedWB * 2 + 1;
                        return eBackgrounds.EmbossedWB;
                    }
                    if (iActive == (int)eBackgrounds.EmbossedWB * 2 + 1)
                    {
                        iActive = (int)eBackgrounds.Light * 2 + 1;
                        return eBackgrounds.Light;
                    }
                    // E.g. from Light highlighted (5), left gives None highlighted (7) and returns
                    // None.
                    if (iActive == (int)eBackgrounds.Light * 2 + 1)
                    {
                        iActive = (int)eBackgrounds.None * 2 + 1;
                        return eBackgrounds.None;
                    }
                    if (iActive == (int)eBackgrounds.None * 2 + 1)
                    {
                        iActive = (int)eBackgrounds.Embossed * 2 + 1;
                        return eBackgrounds.Embossed;
                    }
                    break;
                case (int)eDirection.kRight:
                    if (iActive == (int)eBackgrounds.None * 2 + 1)
                    {
                        iActive = (int)eBackgrounds.Light * 2 + 1;
                        return eBackgrounds.Light;
                    }
                    if (iActive == (int)eBackgrounds.Light * 2 + 1)
                    {
                        iActive = (int)eBackgrounds.EmbossedWB * 2 + 1;
                        return eBackgrounds.EmbossedWB;
                    }
                    if (iActive == (int)eBackgrounds.EmbossedWB * 2 + 1)
                    {
                        iActive = (int)eBackgrounds.Embossed * 2 + 1;
                        return eBackgrounds.Embossed;
                    }
                    if (iActive == (int)eBackgrounds.Embossed * 2 + 1)
                    {
                        iActive = (int)eBackgrounds.None * 2 + 1;
                        return eBackgrounds.None;
                    }
                    break;

            }
            // Reached when iActive is even or direction matches neither case; iActive is left as
            // it was and Light is returned whatever the current choice is.
            return eBackgrounds.Light;
        }
    }

    /// <summary>
    /// Members are 0 to 2, so OptionsSounds.iActive spans 0 to 5; StartMenuState also compares
    /// OurGame.optOptions.iSounds with these values.
    /// </summary>
    public enum eSounds
    {
        Soft,
        Upbeat,
        None
    }
    public class OptionsSounds
    {
        /// <summary>
        /// Packed as sound * 2 + highlight bit: 2 is Upbeat plain, 3 is Upbeat highlighted and 5 is
        /// None highlighted.
        /// </summary>
        public int iActive;
        public Texture2D txSoftNormal;
        public Texture2D txSoftActive;
        public Texture2D txUpbeatNormal;
        public Texture2D txUpbeatActive;
        public Texture2D txNoneNormal;
        public Texture2D txNoneActive;
        public Color cColor;
        public Vector2 _vPosition;
        public Vector2 vPosition
        {
            get
            {
                // Matches every odd value from 1 to 5, giving the same 15-pixel up-left shift that
                // OptionsBackground uses.
                if ((iActive == (int)eSounds.Soft * 2 + 1) || (iActive == (int)eSounds.Upbeat * 2 + 1) || (iActive == (int)eSounds.None * 2 + 1))
                {
                    return (_vPosition - vHighlightOffset);
                }
                    return _vPosition;
            }
            set
            {
                _vPosition = value;
            }
        }
        public Vector2 vHighlightOffset = new Vector2(15, 15);
        public OptionsSounds()
        {
            vPosition = Vector2.Zero;
            // Starts as Upbeat, not highlighted (2), matching the Upbeat default that
            // StartMenuState writes to the options.
            iActive = (int)eSounds.Upbeat * 2;
            cColor = Color.White;
        }
        public Texture2D GetActiveTexture()
        {
            switch (iActive)
            {
                case (int)eSounds.Upbeat * 2:
                    return txUpbeatNormal;
                case (int)eSounds.Upbeat * 2 + 1:
                    return txUpbeatActive;
                case (int)eSounds.Soft * 2:
                    return txSoftNormal;
                case (int)eSounds.Soft * 2 + 1:
                    return txSoftActive;
                case (int)eSounds.None * 2:
                    return txNoneNormal;
                case (int)eSounds.None * 2 + 1:
                    return txNoneActive;
                // Values outside 0 to 5 fall back to the highlighted None texture.
                default:
                    return txNoneActive;
            }
        }
        /// <summary>
        /// Flips the highlight bit, e.g. 2 to 3 and 3 to 2; other values stay as they are.
        /// </summary>
        public void ChangeActiveLine()
        {

            if (iActive == (int)eSounds.Upbeat * 2 + 1)
            {
                iActive = (int)eSounds.Upbeat * 2;
                return;
            }
            if (iActive == (int)eSounds.Upbeat * 2)
            {
                iActive = (int)eSounds.Upbeat * 2 + 1;
                return;
            }
            if (iActive == (int)eSounds.Soft * 2 + 1)
            {
                iActive = (int)eSounds.Soft * 2;
                return;
            }
            if (iActive == (int)eSounds.Soft * 2)
            {
                iActive = (int)eSounds.Soft * 2 + 1;
                return;
            }

            if (iActive == (int)eSounds.None * 2 + 1)
            {
                iActive = (int)eSounds.None * 2;
                return;
            }
            if (iActive == (int)eSounds.None * 2)
            {
                iActive = (int)eSounds.None * 2 + 1;
                return;
            }

        }
        /// <summary>
        /// Only a highlighted row (odd iActive) changes. Left steps Soft, Upbeat, None and back to
        /// Soft, right goes the other way, and the new choice is returned with the bit still set.
        /// E.g. from Upbeat highlighted (3), right gives Soft highlighted (1).
        /// </summary>
        public eSounds ChangeActiveOption(int direction)
        {
            switch (direction)
            {
                case (int)eDirection.kLeft:
                    if (iActive == (int)eSounds.Soft * 2 + 1)
                    {
                        iActive = (int)eSounds.Upbeat * 2 + 1;
                        return eSounds.Upbeat;
                    }
                    if (iActive == (int)eSounds.Upbeat * 2 + 1)
                    {
                        iActive = (int)eSounds.None * 2 + 1;
                        return eSounds.None;
                    }
                    if (iActive == (int)eSounds.None * 2 + 1)
                    {
                        iActive = (int)eSounds.Soft * 2 + 1;
                        return eSounds.Soft;
                    }

                    break;
                case (int)eDirection.kRight:
                    if (iActive == (int)eSounds.None * 2 + 1)
                    {
                        iActive = (int)eSounds.Upbeat * 2 + 1;
                        return eSounds.Upbeat;
                    }
                    if (iActive == (int)eSounds.Upbeat * 2 + 1)
                    {
                        iActive = (int)eSounds.Soft * 2 + 1;
                        return eSounds.Soft;
                    }
                    if (iActive == (int)eSounds.Soft * 2 + 1)
                    {
                        iActive = (int)eSounds.None * 2 + 1;
                        return eSounds.None;
                    }

                    break;

            }
            // An even iActive or an unmatched direction leaves iActive unchanged and returns
            // Upbeat regardless of the stored choice.
            return eSounds.Upbeat;
        }
    }

}
