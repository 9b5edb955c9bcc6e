using System;

namespace PuzzleDrop
{
    /// <summary>
    /// The score of one game. A correct piece is worth PIECE_POINTS plus the extra points given,
    /// multiplied by each bonus it earns:
    /// the bonus of the background whose iGets_fBackgroundBonus flag is -1 (the less of the
    /// picture a background shows, the more it is worth);
    /// fRotationLineBonus while iGets_fRotationLineBonus is -1 (pieces arrive turned);
    /// fFasterKeyLineBonus when the fast-drop key was held on the piece's line
    /// (iGets_fFasterKeyLineBonus[line] counts those frames).
    /// Each piece served from the holding area costs iTankRetrievalPenalty, and a game won with no
    /// miss earns iNoTankItemsBonus for every piece.
    /// </summary>
    public class GameScoring
    {
        #region Constants
        private const int PIECE_POINTS = 100;
        private const int NO_TANK_ITEMS_BONUS = 50;
        /// <summary>
        /// The largest puzzles have 10 lines; one more index holds the holding-area phase.
        /// </summary>
        private const int MAX_LINES = 11;
        #endregion

        #region Fields
        /// <summary>
        /// Indexed by eBackgrounds: EmbossedWB, Embossed, Light, None.
        /// </summary>
        private float[] fBackgroundBonus = { 1.5f, 1.25f, 1.0f, 2.0f };
        private float fRotationLineBonus = 1.5f;
        private float fFasterKeyLineBonus = 1.2f;

        public int iTotalScore;
        public int iTankRetrievalPenalty = 25;
        /// <summary>
        /// Per piece until the win, when PlayState multiplies it by the piece count.
        /// </summary>
        public int iNoTankItemsBonus = NO_TANK_ITEMS_BONUS;
        public bool bHadATankItem;

        public int[] iGets_fBackgroundBonus = new int[4];
        public int iGets_fRotationLineBonus;
        public int[] iGets_fFasterKeyLineBonus = new int[MAX_LINES];
        #endregion

        #region Methods
        /// <summary>
        /// Starts a game clean; the background flag stays, since it follows the loaded background.
        /// </summary>
        public void ResetScore()
        {
            iTotalScore = 0;
            iNoTankItemsBonus = NO_TANK_ITEMS_BONUS;
            bHadATankItem = false;
            iGets_fRotationLineBonus = 0;
            Array.Clear(iGets_fFasterKeyLineBonus, 0, iGets_fFasterKeyLineBonus.Length);
        }

        public void ChangeBackgroundType(int iBackground)
        {
            Array.Clear(iGets_fBackgroundBonus, 0, iGets_fBackgroundBonus.Length);
            iGets_fBackgroundBonus[iBackground] = -1;
        }

        public void UpdateScore(int iExtraPoints, int iLine)
        {
            float fPoints = PIECE_POINTS + iExtraPoints;
            for (int i = 0; i < iGets_fBackgroundBonus.Length; i++)
            {
                if (iGets_fBackgroundBonus[i] == -1)
                {
                    fPoints *= fBackgroundBonus[i];
                }
            }
            if (iGets_fRotationLineBonus == -1)
            {
                fPoints *= fRotationLineBonus;
            }
            if (iGets_fFasterKeyLineBonus[iLine] > 0)
            {
                fPoints *= fFasterKeyLineBonus;
            }
            iTotalScore += (int)fPoints;
        }

        public void NoTankPiecesBonus()
        {
            iTotalScore += iNoTankItemsBonus;
        }
        #endregion
    }
}
