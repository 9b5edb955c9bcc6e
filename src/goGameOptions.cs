/*
 * Holds the option settings and a Yes/No toggle for option menus. OptionsYesNo keeps one eIYesNo
 * value that encodes both the shown answer and whether it is highlighted. From that value it picks
 * the matching texture and shifts the draw position for highlighted states. ChangeActiveLine
 * toggles the highlight without changing the answer, while ChangeActiveOption flips the answer and
 * leaves it highlighted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace PuzzleDrop
{
    public class goGameOptions
    {
        public int iOptionLine;
        public int iSounds;
        public int iRotation;
        public int iBackground;
    }

    public class OptionsYesNo
    {
        public int iActive;
        public Texture2D txYesNormal, txYesActive, txNoNormal, txNoActive;
        public Color cColor;
        public Vector2 _vPosition;
        public Vector2 vPosition 
        {
            // Highlighted states are drawn shifted up-left by the highlight offset, 15 px each axis.
            get { if (iActive == (int)eIYesNo.YesActive || iActive == (int)eIYesNo.NoActive) return (_vPosition - vHighlightOffset); else return (_vPosition);}
            set { _vPosition = value; }
        }
        public Vector2 vHighlightOffset = new Vector2(15f, 15f);

        public OptionsYesNo()
        {
            // Goes through the setter, so this sets _vPosition.
            vPosition = Vector2.Zero;
            iActive = (int)eIYesNo.NoNormal;
            cColor = Color.White;
        }

        public Texture2D GetActiveTexture()
        {
            switch (iActive)
            {
                case (int)eIYesNo.YesNormal :
                    return txYesNormal;
                case (int)eIYesNo.YesActive:
                    return txYesActive;
                case (int)eIYesNo.NoNormal:
                    return txNoNormal;
                case (int)eIYesNo.NoActive:
                    return txNoActive;
                default:
                    // Any value outside the four states falls back to the highlighted No texture.
                    return txNoActive;
            }

        }

        public void ChangeActiveLine()
        {
            if (iActive == (int)eIYesNo.YesActive)
                iActive = (int)eIYesNo.YesNormal;
            else if (iActive == (int)eIYesNo.YesNormal)
                iActive = (int)eIYesNo.YesActive;
            else if (iActive == (int)eIYesNo.NoActive)
                iActive = (int)eIYesNo.NoNormal;
            else if (iActive == (int)eIYesNo.NoNormal)
                iActive = (int)eIYesNo.NoActive;
        }

        public eYesNo ChangeActiveOption()
        {
            // Any state other than YesActive, including YesNormal and NoNormal, becomes YesActive
            // and returns Yes. YesActive becomes NoActive and returns No.
            if (iActive == (int)eIYesNo.YesActive)
            {
                iActive = (int)eIYesNo.NoActive;
                return eYesNo.No;
            }
            else
            {
                iActive = (int)eIYesNo.YesActive;
                return eYesNo.Yes;
            }

        }
    }
}
