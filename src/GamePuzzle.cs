/*
 * Holds the state and fixed screen layout of one puzzle: its piece count and group width, its
 * display name, where the score, timer, name, next-piece preview and missed-piece area are placed,
 * and the target position of every piece. LoadPuzzleData starts a puzzle. It sizes the puzzle from
 * the table GetCorrectLocations returns, resets the progress counters and flags, calls
 * LoadPuzzleName for the width, name and preview scale, and then writes the layout values every
 * puzzle shares. GetCorrectLocations maps a puzzle number to its table of target positions. For
 * puzzles 0–11 the table length is a whole multiple of the width LoadPuzzleName sets.
 * LoadLineSequences is not on the loading path; it stores in iLineSequences one of ten fixed
 * orderings of the indices 0 to width-1.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace PuzzleDrop
{
    /// <summary>
    /// There is no constructor, so until LoadPuzzleData runs, every field without an initialiser
    /// holds the language default: zero counts and vectors, null strings and a null iLineSequences.
    /// </summary>
    public class GamePuzzle
    {
        // Random variables
        public int iPuzzleNumber;
        public int iBackgroundType;
        /// <summary>
        /// Set by LoadPuzzleData to the length of the puzzle's target table: 18 for puzzle 0, 100
        /// for 1 and 8, 49 for 2 and 9, 64 for 3, 4, 10 and 11, 36 for 5, 25 for 6, 24 for 7, and
        /// 18 for any other number.
        /// </summary>
        public int iTotalPieces;
        /// <summary>
        /// Set by LoadPuzzleName to a value from 5 to 10. For puzzles 0–11 it divides iTotalPieces
        /// exactly; for example, puzzle 7 gives 24 / 6 = 4 groups and puzzle 2 gives 49 / 7 = 7.
        /// Every width it takes is one that LoadLineSequences handles.
        /// </summary>
        public int iTotalPiecesPerLine;
        /// <summary>
        /// LoadPuzzleData sets this and the next counter back to 0 on every load; no method in this
        /// class raises them.
        /// </summary>
        public int iTotalPiecesComplete;
        public int iPieces_TotalNotCompleted;
        /// <summary>
        /// Null on a new object. It keeps the previous puzzle's name when LoadPuzzleName gets a
        /// number outside 0–11.
        /// </summary>
        public string sPuzzle_Name;
        /// <summary>
        /// Cleared by LoadPuzzleData, so a newly loaded puzzle never starts already won.
        /// </summary>
        public bool bWonGame = false;
        public string sWinningSong;
        /// <summary>
        /// Reset to 0 at the end of every LoadPuzzleData call; this class never advances it.
        /// </summary>
        public int intGameTime = 0;
        /// <summary>
        /// Cleared on each load together with bWonGame.
        /// </summary>
        public bool bWorkingOnTankPieces = false;

        // Game settings
        public int iSoundType = -99;
        /// <summary>
        /// LoadPuzzleData sets this to (199, 474) and the two size fields below to 204 by 179 for
        /// every puzzle. Measured from that point, the area reaches x 403 and y 653.
        /// </summary>
        public Vector2 vPlaceForMissedPieces;
        /// <summary>
        /// These three defaults, like iSoundType, iPlaceForMissedPieces_Margin and iMaxForRandom,
        /// are set only here; no method in this class changes them.
        /// </summary>
        public int iPieceStartY = 20;
        public int iRotationAllowed = 1;
        public float fTankScale = 0.3f;
        public int iPlaceForMissedPieces_Width;
        public int iPlaceForMissedPieces_Height;
        public int iPlaceForMissedPieces_Margin = 30;
        /// <summary>
        /// Equals the highest yourSequenceChoice that LoadLineSequences handles. Choices 0 to 9
        /// give ten orderings for each width.
        /// </summary>
        public int iMaxForRandom = 9;
        /// <summary>
        /// Fixed for all puzzles; LoadPuzzleData writes the same four positions on every load.
        /// </summary>
        public Vector2 vGameScoreLocation;
        public Vector2 vGameTimerLocation;
        public Vector2 vPuzzleNameLocation;
        public Vector2 vNextPieceLocation;
        /// <summary>
        /// Set per puzzle by LoadPuzzleName, from 0.49 for puzzles 0 and 7 up to 1.25 for puzzle 8.
        /// Any other number leaves the last value in place.
        /// </summary>
        public float fNextPieceScale;

        // Sounds
        public string sCorrectSound;
        public string sWrongSound;
        public string sSong_Local;
        public string sSong_LocalSlow;

        //helpers
        public int[] iLineSequences;

        /// <summary>
        /// Sets only the three values that differ between puzzles: iTotalPiecesPerLine,
        /// sPuzzle_Name and fNextPieceScale. LoadPuzzleData calls it after sizing the puzzle.
        /// Called on its own, it leaves iTotalPieces, the counters and the layout positions
        /// untouched.
        /// </summary>
        public void LoadPuzzleName(int whichPuzzle)
        {
            // There is no default branch, so a number outside 0–11 changes none of the three
            // fields. They keep the last loaded puzzle's values, or the defaults on a new object,
            // while GetCorrectLocations still returns its 18-entry fallback table for that number.
            switch (whichPuzzle)
            {
                // Width 6 against an 18-entry table gives 3 groups. Puzzles 0 and 7 share the
                // smallest preview scale, 0.49.
                case 0:
                    iTotalPiecesPerLine = 6;
                    sPuzzle_Name = "Rainier";
                    fNextPieceScale=0.490f;
                    break;
                // Width 10 with 100 pieces gives 10 groups; 10 is also the widest row
                // LoadLineSequences handles.
                case 1:
                    iTotalPiecesPerLine = 10;
                    sPuzzle_Name = "Reflections";
                    fNextPieceScale = 1.160f;
                    break;
                case 2:
                    iTotalPiecesPerLine = 7;
                    sPuzzle_Name = "Valley High";
                    fNextPieceScale = 0.980f;
                    break;
                // Puzzles 3 and 4 share width 8 and scale 0.89, and both of their tables hold 64
                // entries.
                case 3:
                    iTotalPiecesPerLine = 8;
                    sPuzzle_Name = "Dreaming";
                    fNextPieceScale = 0.890f;
                    break;
                case 4:
                    iTotalPiecesPerLine = 8;
                    sPuzzle_Name = "High Water";
                    fNextPieceScale = 0.890f;
                    break;
                case 5:
                    iTotalPiecesPerLine = 6;
                    sPuzzle_Name = "Bewilder";
                    fNextPieceScale = 0.8f;
                    break;
                // Width 5 is the narrowest; its 25-entry table makes 5 groups.
                case 6:
                    iTotalPiecesPerLine = 5;
                    sPuzzle_Name = "Spring Fever";
                    fNextPieceScale = 0.580f;
                    break;
                // Width 6 with a 24-entry table gives 4 groups, not the 6 a square layout would
                // have.
                case 7:
                    iTotalPiecesPerLine = 6;
                    sPuzzle_Name = "Long Distance";
                    fNextPieceScale = 0.49f;
                    break;
                // Like puzzle 1, this uses width 10, but with the largest preview scale of all,
                // 1.25.
                case 8:
                    iTotalPiecesPerLine = 10;
                    sPuzzle_Name = "Heavenly Hills";
                    fNextPieceScale = 1.25f;
                    break;
                case 9:
                    iTotalPiecesPerLine = 7;
                    sPuzzle_Name = "First Snow";
                    fNextPieceScale = 0.85f;
                    break;
                // Puzzles 10 and 11 both use width 8 with 64-entry tables, but their preview
                // scales differ.
                case 10:
                    iTotalPiecesPerLine = 8;
                    sPuzzle_Name = "In the Clouds";
                    fNextPieceScale = 1.02f;
                    break;
                case 11:
                    iTotalPiecesPerLine = 8;
                    sPuzzle_Name = "Reflecting";
                    fNextPieceScale = 0.930f;
                    break;
            }

        }//LoadPuzzleName

        /// <summary>
        /// Prepares the object for puzzle whichPuzzle and must run before any per-puzzle field is
        /// read. It records the number, counts the pieces, clears progress and win state, fills the
        /// per-puzzle values through LoadPuzzleName, and then writes the positions, song and timer
        /// that are identical for all puzzles. iLineSequences is left as it was; only
        /// LoadLineSequences fills it.
        /// </summary>
        public void LoadPuzzleData(int whichPuzzle)
        {
            iPuzzleNumber = whichPuzzle;
            // GetCorrectLocations builds a fresh table just so its size can be read, which keeps
            // iTotalPieces equal to the table length: 49 for puzzle 2, or 18 for any number that
            // falls to the default table.
            iTotalPieces = GetCorrectLocations(whichPuzzle).Count();
            // Progress and win state are cleared so that nothing carries over from an earlier
            // puzzle loaded on the same object.
            iTotalPiecesComplete = 0;
            iPieces_TotalNotCompleted = 0;
            bWorkingOnTankPieces = false;
            bWonGame = false;

            // Load data that is different in each puzzel
            LoadPuzzleName(whichPuzzle);
            // Every value from here to the end is the same for every puzzle, so changing one of
            // these lines moves that item for all puzzles at once.
            vPlaceForMissedPieces = new Vector2(199, 474);
            iPlaceForMissedPieces_Width = 204;
            iPlaceForMissedPieces_Height = 179;

            // Score at X 209 and timer at X 313 sit on one line at Y 111, 104 apart. The name sits
            // higher at Y 39 and the preview lower at (269, 369).
            vGameScoreLocation = new Vector2(209, 111);
            vGameTimerLocation = new Vector2(313, 111);
            vPuzzleNameLocation = new Vector2(202, 39);
            vNextPieceLocation = new Vector2(269, 369);

            // Every puzzle uses the same winning song name.
            sWinningSong = "Winner1";

            // Each load starts the game time again from 0.
            intGameTime = 0;
        }//LoadPuzzleData

        /// <summary>
        /// Returns the target position of each piece of puzzle whichPuzzle as a new array built on
        /// every call, so a caller can change the result without affecting later calls. Entries
        /// come in groups of that puzzle's iTotalPiecesPerLine. In most tables the first group has
        /// the largest Y, about 468–472, each later group lies higher on screen, and each group's
        /// first entry sits at the left edge, X 0, -3 or -4.
        /// </summary>
        public Vector2[] GetCorrectLocations(int whichPuzzle)
        {
            // Each case builds its own table and returns it. The default case catches every number
            // outside 0–11, negatives included.
            switch (whichPuzzle)
            {
                // Three groups of six at Y 472, 316 and 160, each 156 apart. Within a group the X
                // values come in close pairs, such as -4 and -3 or 210 and 236.
                case 0:
                    // 6 per line = 18 total

                    Vector2[] vCorrectLocations18 = 
                        { 
                            new Vector2(-4.00f, 472.00f),   new Vector2(-3f, 471),    new Vector2(210.00f, 472.00f),    new Vector2(236, 471), new Vector2(450.00f, 472.00f),    new Vector2(477, 469),
                            new Vector2(-4.00f, 316.00f),   new Vector2(-2f , 315),   new Vector2(210.00f,316.00f), new Vector2(238 , 315), new Vector2(450.00f, 316.00f),       new Vector2(477, 314),
                            new Vector2(-4.00f, 160.00f),   new Vector2(-2f , 159),   new Vector2(210.00f,160.00f), new Vector2(240 , 160), new Vector2(450.00f, 160.00f),       new Vector2(477, 159),
                        };

                    return vCorrectLocations18;
                    
                // Ten groups of ten, from Y 468 at the bottom to 46 at the top. The first column
                // is X 0 in every group, while the other entries shift a few pixels from group to
                // group.
                case 1:
                    // 10 per line = 100 total
                    Vector2[] vCorrectLocations100 =
                       {
                           new Vector2(000 , 468),      new Vector2(54 , 468), new Vector2(142 , 468), new Vector2(213 , 468), new Vector2(268 , 468), new Vector2(339 , 468), new Vector2(411 , 468), new Vector2(497 , 468), new Vector2(568 , 468),new Vector2(622 , 468) ,
                           new Vector2(000 , 437),      new Vector2(71 , 421), new Vector2(126 , 438), new Vector2(197 , 436), new Vector2(284 , 421), new Vector2(354 , 433), new Vector2(426 , 421), new Vector2(481 , 421), new Vector2(552 , 432), new Vector2(639 , 421) ,
                           new Vector2(000 , 374),      new Vector2(54 , 374), new Vector2(142 , 390), new Vector2(213 , 374), new Vector2(267 , 374), new Vector2(339 , 374), new Vector2(394 , 374), new Vector2(497 , 374), new Vector2(568 , 389), new Vector2(623 , 374) ,
                           new Vector2(000 , 327),      new Vector2(71 , 327), new Vector2(116 , 339), new Vector2(196 , 339), new Vector2(284 , 327), new Vector2(355 , 342), new Vector2(426 , 327), new Vector2(480 , 339), new Vector2(543 , 327), new Vector2(639 , 327) ,
                           new Vector2(000 , 280),      new Vector2(54 , 295), new Vector2(142 , 295), new Vector2(213 , 292), new Vector2(255 , 280), new Vector2(322 , 292), new Vector2(409 , 280), new Vector2(497 , 295), new Vector2(568 , 300), new Vector2(622 , 292) ,
                           new Vector2(000 , 233),      new Vector2(70 , 247), new Vector2(126 , 233), new Vector2(197 , 244), new Vector2(284 , 233), new Vector2(355 , 248), new Vector2(426 , 233), new Vector2(482 , 241), new Vector2(536 , 243), new Vector2(639 , 233) ,
                           new Vector2(000 , 198),      new Vector2(55 , 186), new Vector2(140 , 201), new Vector2(213 , 186), new Vector2(268 , 186), new Vector2(338 , 186), new Vector2(409 , 201), new Vector2(496 , 186), new Vector2(568 , 206), new Vector2(614 , 200) ,
                           new Vector2(000 , 150),      new Vector2(71 , 139), new Vector2(114 , 155), new Vector2(196 , 139), new Vector2(284 , 152), new Vector2(355 , 139), new Vector2(426 , 139), new Vector2(472 , 139), new Vector2(551 , 139), new Vector2(639 , 139) ,
                           new Vector2(000 , 106),      new Vector2(54 , 101), new Vector2(142 , 92), new Vector2(213 , 103), new Vector2(255 , 92), new Vector2(340 , 104), new Vector2(409 , 92), new Vector2(497 , 92), new Vector2(568 , 92), new Vector2(622 , 102) ,
                           new Vector2(000 , 46),       new Vector2(71 , 46), new Vector2(126 , 46), new Vector2(197 , 46), new Vector2(284 , 61), new Vector2(355 , 46), new Vector2(426 , 57), new Vector2(480 , 58), new Vector2(551 , 46), new Vector2(639 , 46),
                       };

                    return vCorrectLocations100;

                // Seven groups of seven. The first group lies on Y 468 throughout and the first
                // column stays at X 0, while the other entries move up and down within each group.
                case 2:
                    // 7 per line = 49 total
                    Vector2[] vCorrectLocations49 = 
                        {    new Vector2(000, 468),new Vector2(90, 468),    new Vector2(202, 468),new Vector2(303, 468),    new Vector2(387, 468),new Vector2(492, 468),    new Vector2(608, 468),
                             new Vector2(000, 402),new Vector2(101, 402),   new Vector2(187, 415),new Vector2(303, 413),    new Vector2(387, 426),new Vector2(507, 402),    new Vector2(608, 420),
                             new Vector2(000, 335),new Vector2(101, 335),   new Vector2(202, 335),new Vector2(303, 335),    new Vector2(390, 352),new Vector2(507, 359),    new Vector2(588, 335),
                             new Vector2(000, 286),new Vector2(82, 286),    new Vector2(184, 279),new Vector2(287, 282),    new Vector2(391, 268),new Vector2(507, 268),    new Vector2(588, 268),
                             new Vector2(000, 225),new Vector2(101, 201),   new Vector2(202, 217),new Vector2(303, 219),    new Vector2(387, 201),new Vector2(507, 201),    new Vector2(608, 214),
                             new Vector2(000, 134),new Vector2(101, 134),   new Vector2(179, 146),new Vector2(277, 134),    new Vector2(405, 158),new Vector2(507, 157),    new Vector2(593, 145),
                             new Vector2(000, 78),new Vector2(84, 91),      new Vector2(202, 85),new Vector2(303, 67),      new Vector2(385, 82), new Vector2(495, 80),     new Vector2(608, 85),
                            };
                    return vCorrectLocations49;

                // Eight groups of eight with the left column at X -3. The first group lies on Y
                // 472 and the last group falls between Y 67 and 87.
                case 3:
                    // 8 per line = 64 total
                    Vector2[] vCorrectLocations64 = 
                    {
                            new Vector2(-3, 472), new Vector2(69, 472), new Vector2(170, 472), new Vector2(239, 472), new Vector2(351, 472), new Vector2(418, 472), new Vector2(529, 472), new Vector2(615, 472), 
                            new Vector2(-3, 414), new Vector2(82, 417), new Vector2(158, 417), new Vector2(258, 414), new Vector2(335, 429), new Vector2(437, 436), new Vector2(529, 414), new Vector2(602, 429), 
                            new Vector2(-3, 356), new Vector2(85, 372), new Vector2(171, 379), new Vector2(261, 371), new Vector2(349, 360), new Vector2(423, 371), new Vector2(527, 372), new Vector2(616, 379), 
                            new Vector2(-3, 297), new Vector2(65, 300), new Vector2(156, 297), new Vector2(259, 319), new Vector2(351, 301), new Vector2(438, 312), new Vector2(529, 320), new Vector2(616, 297), 
                            new Vector2(-3, 254), new Vector2(85, 254), new Vector2(152, 260), new Vector2(261, 238), new Vector2(330, 242), new Vector2(419, 242), new Vector2(529, 261), new Vector2(596, 261), 
                            new Vector2(-3, 182), new Vector2(82, 196), new Vector2(173, 179), new Vector2(238, 201), new Vector2(351, 183), new Vector2(418, 194), new Vector2(529, 194), new Vector2(615, 179), 
                            new Vector2(-3, 121), new Vector2(69, 124), new Vector2(170, 144), new Vector2(239, 137), new Vector2(351, 136), new Vector2(437, 125), new Vector2(529, 121), new Vector2(596, 136), 
                            new Vector2(-3, 85),  new Vector2(85, 79),  new Vector2(156, 79),  new Vector2(259, 87),  new Vector2(334, 77),  new Vector2(438, 86),  new Vector2(529, 85),  new Vector2(618, 67), 
                        };
                    return vCorrectLocations64;

                // Another 8 by 8 table with the left column at X 0, running from Y 468 to a last
                // group between Y 60 and 74.
                case 4:
                    // 8 per line = 64 total
                    Vector2[] vCorrectLocations64_0 = 
                    {
                 new Vector2(0, 468), new Vector2(89, 468), new Vector2(150, 468), new Vector2(265, 468), new Vector2(328, 468), new Vector2(439, 468), new Vector2(527, 468), new Vector2(621, 468), 
                new Vector2(0, 409), new Vector2(76, 432), new Vector2(158, 409), new Vector2(249, 428), new Vector2(353, 409), new Vector2(439, 430), new Vector2(527, 409), new Vector2(603, 409), 
                new Vector2(0, 350), new Vector2(89, 367), new Vector2(161, 350), new Vector2(265, 350), new Vector2(353, 350), new Vector2(419, 350), new Vector2(527, 369), new Vector2(621, 350), 
                new Vector2(0, 292), new Vector2(89, 310), new Vector2(177, 292), new Vector2(244, 292), new Vector2(353, 308), new Vector2(439, 292), new Vector2(503, 312), new Vector2(621, 292), 
                new Vector2(0, 234), new Vector2(69, 234), new Vector2(177, 245), new Vector2(256, 234), new Vector2(336, 234), new Vector2(439, 261), new Vector2(527, 234), new Vector2(621, 234), 
                new Vector2(0, 177), new Vector2(89, 177), new Vector2(161, 189), new Vector2(265, 177), new Vector2(337, 177), new Vector2(439, 177), new Vector2(527, 192), new Vector2(602, 177), 
                new Vector2(0, 117), new Vector2(73, 136), new Vector2(177, 117), new Vector2(252, 117), new Vector2(353, 117), new Vector2(428, 135), new Vector2(513, 117), new Vector2(621, 136), 
                new Vector2(0, 60),  new Vector2(71 , 60), new Vector2(159, 74), new Vector2(265, 60), new Vector2(353, 60), new Vector2(416, 60), new Vector2(527, 60), new Vector2(609, 73), 
                        };
                    return vCorrectLocations64_0;
                // Six groups of six with the left column at X -4. The first group is on Y 472 and
                // the last lies between Y 82 and 102.
                case 5:
                    // 6 per line = 36 total
                    Vector2[] vCorrectLocations36 = 
                    {
                            new Vector2(-4, 472), new Vector2(94, 472),   new Vector2(212, 472), new Vector2(350, 472), new Vector2(448, 472), new Vector2(566, 472), 
                            new Vector2(-4, 394), new Vector2(94, 414),   new Vector2(232, 394), new Vector2(330, 414), new Vector2(448, 394), new Vector2(587, 394), 
                            new Vector2(-4, 316), new Vector2(114, 316),  new Vector2(212, 336), new Vector2(350, 335), new Vector2(468, 316), new Vector2(587, 334), 
                            new Vector2(-4, 256), new Vector2(114, 258),  new Vector2(212, 238), new Vector2(330, 238), new Vector2(468, 238), new Vector2(587, 257), 
                            new Vector2(-4, 160), new Vector2(94, 179),   new Vector2(212, 180), new Vector2(350, 179), new Vector2(468, 160), new Vector2(567, 160), 
                            new Vector2(-4, 101),  new Vector2(114, 101), new Vector2(212, 82),  new Vector2(350, 82), new Vector2(468, 102), new Vector2(567, 82), 
                        };
                    return vCorrectLocations36;
                // Five groups of five, the smallest square table. The first group is on Y 468, and
                // later groups spread more widely; for example, the second runs from Y 373 to 414.
                case 6:
                    // 5 per line = 25 total
                    Vector2[] vCorrectLocations25 = 
                    {
                             new Vector2(0, 468), new Vector2(142, 468),  new Vector2(232, 468),  new Vector2(431, 468),  new Vector2(542, 468),
                             new Vector2(0, 377), new Vector2(90, 414),   new Vector2(289, 373),  new Vector2(397, 396),  new Vector2(575, 376),  
                             new Vector2(0, 301), new Vector2(147, 278),  new Vector2(232, 302),  new Vector2(430, 283),  new Vector2(518, 320),  
                             new Vector2(0, 189), new Vector2(112, 226),  new Vector2(290, 186),  new Vector2(398, 208),  new Vector2(574, 191),  
                             new Vector2(0, 113), new Vector2(142, 90),   new Vector2(255, 135),  new Vector2(428, 95),   new Vector2(538, 113),  

                        };
                    return vCorrectLocations25;

                // 24 entries in four groups of six. Only the first group shares one Y, 472. Later
                // groups mix heights: the third holds Y 341, 313, 396, 311, 273 and 263, so a
                // group of six here is not one horizontal band. X -4 appears at indices 0, 6, 16
                // and 20.
                case 7:
                    // 6 per line = 24 total
                    Vector2[] vCorrectLocations24 = 
                    {
                             new Vector2(-4, 472),      new Vector2(1, 472),        new Vector2(151, 472),     new Vector2(315, 472),     new Vector2(494, 472),     new Vector2(652, 472),  
                             new Vector2(-4, 369),      new Vector2(179, 425),      new Vector2(371, 426),     new Vector2(426, 391),     new Vector2(503,378),      new Vector2(598, 386),  
                             new Vector2(107, 341),     new Vector2(214, 313),      new Vector2(269, 396),     new Vector2(467, 311),     new Vector2(-4, 273),      new Vector2(196, 263), 
                             new Vector2(168, 213),     new Vector2(301, 216),      new Vector2(-4, 143),      new Vector2(153, 106),     new Vector2(307, 65),      new Vector2(515, 179),
                        };
                    return vCorrectLocations24;
                // Ten groups of ten with nearly the same Y bands as puzzle 1, from 468 to 46, but
                // with different X offsets within each group.
                case 8:
                    // 10 per line = 100 total

                    Vector2[] vCorrectLocations100_0 = 
                    {
                   new Vector2(0 , 468), new Vector2(71 , 468), new Vector2(130 , 468), new Vector2(201 , 468), new Vector2(272 , 468), new Vector2(347 , 468), new Vector2(414 , 468), new Vector2(482 , 468), new Vector2(568 , 468), new Vector2(639 , 468) , 
                    new Vector2(0 , 437), new Vector2(63 , 421), new Vector2(130 , 438), new Vector2(202 , 436), new Vector2(273 , 421), new Vector2(355 , 433), new Vector2(409 , 421), new Vector2(497 , 438), new Vector2(568 , 432), new Vector2(628 , 421) , 
                    new Vector2(0 , 374), new Vector2(60 , 374), new Vector2(142 , 385), new Vector2(202 , 374), new Vector2(272 , 374), new Vector2(340 , 374), new Vector2(414 , 374), new Vector2(482 , 374), new Vector2(568 , 389), new Vector2(625 , 374) , 
                    new Vector2(0 , 327), new Vector2(60 , 327), new Vector2(130 , 339), new Vector2(198 , 339), new Vector2(277 , 327), new Vector2(347 , 342), new Vector2(414 , 327), new Vector2(485 , 339), new Vector2(568 , 327), new Vector2(639 , 327) , 
                    new Vector2(0 , 280), new Vector2(71 , 295), new Vector2(142 , 295), new Vector2(198 , 280), new Vector2(273 , 280), new Vector2(347 , 292), new Vector2(426 , 280), new Vector2(485 , 295), new Vector2(568 , 295), new Vector2(624 , 292) , 
                    new Vector2(0 , 233), new Vector2(71 , 247), new Vector2(142 , 233), new Vector2(213 , 244), new Vector2(273 , 248), new Vector2(355 , 248), new Vector2(426 , 233), new Vector2(482 , 247), new Vector2(557 , 243), new Vector2(639 , 233) , 
                    new Vector2(0 , 186), new Vector2(71 , 186), new Vector2(131 , 201), new Vector2(213 , 186), new Vector2(284 , 186), new Vector2(344 , 186), new Vector2(426 , 201), new Vector2(497 , 200), new Vector2(568 , 197), new Vector2(628 , 200) , 
                    new Vector2(0 , 150), new Vector2(63 , 139), new Vector2(127 , 139), new Vector2(213 , 139), new Vector2(284 , 152), new Vector2(355 , 139), new Vector2(411 , 139), new Vector2(497 , 139), new Vector2(557 , 139), new Vector2(624 , 139) , 
                    new Vector2(0 , 106), new Vector2(56 , 101), new Vector2(134 , 107), new Vector2(213 , 103), new Vector2(284 , 92), new Vector2(344 , 104), new Vector2(426 , 92), new Vector2(485 , 92), new Vector2(556 , 92), new Vector2(639 , 102) , 
                    new Vector2(0 , 46), new Vector2(71 , 46), new Vector2(134 , 46), new Vector2(213 , 46), new Vector2(274 , 61), new Vector2(355 , 46), new Vector2(412 , 57), new Vector2(497 , 46), new Vector2(558 , 46), new Vector2(639 , 46) , 
                        };

                    return vCorrectLocations100_0;
                // Seven groups of seven with the left column at X -4, from Y 472 to a last group
                // between Y 71 and 87.
                case 9:
                    // 7 per line = 49 total
                    Vector2[] vCorrectLocations49_0 = 
                    {
                              new Vector2(-4, 472), new Vector2(97, 472), new Vector2(198, 472), new Vector2(282, 472), new Vector2(401, 472), new Vector2(486, 472), new Vector2(604, 472), 
                              new Vector2(-4, 406), new Vector2(80, 406), new Vector2(181, 423), new Vector2(299, 406), new Vector2(384, 423), new Vector2(486, 406), new Vector2(587, 406), 
                              new Vector2(-4, 339), new Vector2(80, 356), new Vector2(181, 339), new Vector2(299, 339), new Vector2(401, 339), new Vector2(503, 339), new Vector2(587, 339),
                              new Vector2(-4, 272), new Vector2(97, 288), new Vector2(198, 272), new Vector2(299, 289), new Vector2(401, 289), new Vector2(503, 289), new Vector2(587, 272), 
                              new Vector2(-4, 205), new Vector2(80, 222), new Vector2(198, 222), new Vector2(282, 205), new Vector2(384, 222), new Vector2(487, 221), new Vector2(604, 221), 
                              new Vector2(-4, 153), new Vector2(97, 138), new Vector2(182, 155), new Vector2(299, 155), new Vector2(385, 153), new Vector2(503, 138), new Vector2(587, 138), 
                              new Vector2(-4, 71), new Vector2(97, 87),   new Vector2(198, 85),   new Vector2(299, 85),  new Vector2(385, 86),   new Vector2(503, 71),  new Vector2(588, 71), 

                         };
                    return vCorrectLocations49_0;
                // 64 entries as eight groups of eight, matching the width 8 set by LoadPuzzleName.
                // The first group is on Y 468 and the last lies between Y 58 and 73.
                case 10:
                    Vector2[] vCorrectLocations64_1 = 
                    {
                  new Vector2(0, 468), new Vector2(89, 468), new Vector2(178, 468), new Vector2(252, 468), new Vector2(333, 468), new Vector2(445, 468), new Vector2(523, 468), new Vector2(622, 468), 
                  new Vector2(0, 409), new Vector2(67, 409), new Vector2(156, 409), new Vector2(249, 409), new Vector2(356, 423), new Vector2(431, 409), new Vector2(523, 409), new Vector2(622, 409), 
                  new Vector2(0, 350), new Vector2(89, 361), new Vector2(178, 362), new Vector2(267, 367), new Vector2(356, 350), new Vector2(437, 366), new Vector2(533, 350), new Vector2(611, 365), 
                  new Vector2(0, 301), new Vector2(73, 291), new Vector2(178, 299), new Vector2(267, 291), new Vector2(356, 291), new Vector2(431, 308), new Vector2(533, 291), new Vector2(614, 303), 
                  new Vector2(0, 232), new Vector2(75, 232), new Vector2(178, 244), new Vector2(256, 232), new Vector2(339, 250), new Vector2(445, 232), new Vector2(518, 240), new Vector2(622, 247), 
                  new Vector2(0, 182), new Vector2(89, 174), new Vector2(163, 190), new Vector2(251, 191), new Vector2(341, 174), new Vector2(434, 192), new Vector2(523, 186), new Vector2(604, 174), 
                  new Vector2(0, 127), new Vector2(72, 126), new Vector2(167, 137), new Vector2(267, 115), new Vector2(356, 115), new Vector2(433, 133), new Vector2(533, 131), new Vector2(610, 115), 
                  new Vector2(0, 58), new Vector2(71, 66), new Vector2(178, 58), new Vector2(259, 73), new Vector2(344, 58), new Vector2(445, 70), new Vector2(533, 58), new Vector2(614, 73), 
                        };
                    return vCorrectLocations64_1;
                // Eight groups of eight again, with the left column at X 0 and the last group
                // between Y 73 and 83.
                case 11:
                    Vector2[] vCorrectLocations64_2 = 
                    {
                 new Vector2(0, 468), new Vector2(88, 468), new Vector2(173, 468), new Vector2(242, 468), new Vector2(354, 468), new Vector2(421, 468), new Vector2(532, 468), new Vector2(618, 468), 
                 new Vector2(0, 426), new Vector2(85, 413), new Vector2(161, 413), new Vector2(261, 410), new Vector2(338, 425), new Vector2(440, 432), new Vector2(532, 410), new Vector2(605, 425), 
                 new Vector2(0, 352), new Vector2(88, 368), new Vector2(174, 375), new Vector2(264, 367), new Vector2(352, 356), new Vector2(426, 367), new Vector2(530, 352), new Vector2(619, 375), 
                 new Vector2(0, 309), new Vector2(86, 296), new Vector2(159, 293), new Vector2(262, 315), new Vector2(337, 316), new Vector2(441, 308), new Vector2(532, 316), new Vector2(619, 293), 
                 new Vector2(0, 250), new Vector2(88, 250), new Vector2(155, 256), new Vector2(264, 234), new Vector2(333, 238), new Vector2(422, 238), new Vector2(532, 257), new Vector2(599, 257), 
                 new Vector2(0, 178), new Vector2(85, 192), new Vector2(176, 175), new Vector2(241, 197), new Vector2(354, 179), new Vector2(421, 190), new Vector2(532, 175), new Vector2(618, 175), 
                 new Vector2(0, 117), new Vector2(72, 120), new Vector2(173, 140), new Vector2(242, 117), new Vector2(354, 132), new Vector2(440, 121), new Vector2(532, 117), new Vector2(599, 132), 
                 new Vector2(0, 81), new Vector2(88, 75), new Vector2(159, 75), new Vector2(262, 83), new Vector2(337, 73), new Vector2(441, 82), new Vector2(532, 81), new Vector2(621, 82), 
                        };
                    return vCorrectLocations64_2;
                // Fallback for any number outside 0–11: three groups of six at Y 468, 312 and 156,
                // again 156 apart. The exception is the last entry of each group, whose Y is 7
                // less (461, 305, 149).
                default:
                    // 6 per line = 18 total
                    Vector2[] vCorrectLocations18_0 = 
                    { 
                            new Vector2(0, 468),new Vector2(4, 468),    new Vector2(214, 468),new Vector2(244, 468),    new Vector2(454, 468),new Vector2(484, 461), 
                             new Vector2(0, 312),new Vector2(4, 312),   new Vector2(214, 312),  new Vector2(244, 312),   new Vector2(454, 312),new Vector2(484, 305), 
                             new Vector2(0, 156),new Vector2(4, 156),   new Vector2(214, 156), new Vector2(244, 156),    new Vector2(454, 156),new Vector2(484, 149),

                    };
                    return vCorrectLocations18_0;
            }
        }//GetCorrectLocations
        /// <summary>
        /// Stores in iLineSequences one of ten fixed orderings for a row width. For widths 5 to 10
        /// and choices 0 to 9, each array holds every index from 0 to yourPiecesPerRow-1 exactly
        /// once. Each match assigns a new array, so references taken earlier keep the old ordering.
        /// Any other width or choice changes nothing and leaves the earlier value, which is null on
        /// a new object.
        /// </summary>
        public void LoadLineSequences(int yourPiecesPerRow, int yourSequenceChoice)
        {
            // The width checks are separate ifs rather than else-ifs, but at most one can match
            // because the widths differ. The same holds for the choice checks inside each block.
            if (yourPiecesPerRow == 5)
            {
                // With width 5 and choice 0, iLineSequences[0] is 4, the last index of a
                // five-entry group, and the order ends 0, 1.
                if (yourSequenceChoice == 0)
                {
                    iLineSequences = new int[] { 4, 3, 2, 0, 1 };
                }
                if (yourSequenceChoice == 1)
                {
                    iLineSequences = new int[] {0 , 4, 1,3, 2 };
                }
                if (yourSequenceChoice == 2)
                {
                    iLineSequences = new int[] { 2, 0, 3, 1, 4 };
                }
                if (yourSequenceChoice == 3)
                {
                    iLineSequences = new int[] { 3, 2, 0, 4, 1 };
                }
                if (yourSequenceChoice == 4)
                {
                    iLineSequences = new int[] { 1, 4, 2, 3,0  };
                }
                if (yourSequenceChoice == 5)
                {
                    iLineSequences = new int[] { 2, 1, 3, 0, 4 };
                }
                // Choice 6 takes the even indices 0, 2, 4 first and the odd ones, 3 then 1, last.
                if (yourSequenceChoice == 6)
                {
                    iLineSequences = new int[] { 0, 2, 4, 3, 1 };
                }
                if (yourSequenceChoice == 7)
                {
                    iLineSequences = new int[] { 3, 4, 0, 1, 2 };
                }
                if (yourSequenceChoice == 8)
                {
                    iLineSequences = new int[] { 4, 1, 2, 0, 3};
                }
                if (yourSequenceChoice == 9)
                {
                    iLineSequences = new int[] { 3, 0, 1, 4,2 };
                }
            }

            // Width 6 matches puzzles 0, 5 and 7. Choice 1 below only moves index 5 into second
            // place and leaves the rest in rising order.
            if (yourPiecesPerRow == 6)
            {
                if (yourSequenceChoice == 0)
                {
                    iLineSequences = new int[] { 4, 3, 2, 0, 5, 1 };
                }
                if (yourSequenceChoice == 1)
                {
                    iLineSequences = new int[] { 0, 5, 1, 2, 3,4 };
                }
                if (yourSequenceChoice == 2)
                {
                    iLineSequences = new int[] { 5, 0, 3, 1, 4, 2 };
                }
                if (yourSequenceChoice == 3)
                {
                    iLineSequences = new int[] { 3, 2, 0, 4, 1, 5 };
                }
                if (yourSequenceChoice == 4)
                {
                    iLineSequences = new int[] { 5, 3, 1, 4, 2, 0 };
                }
                if (yourSequenceChoice == 5)
                {
                    iLineSequences = new int[] { 1, 0, 5, 2, 4, 3 };
                }
                if (yourSequenceChoice == 6)
                {
                    iLineSequences = new int[] { 2, 4, 3, 0, 5, 1 };
                }
                if (yourSequenceChoice == 7)
                {
                    iLineSequences = new int[] { 1, 5, 0, 2, 4, 3 };
                }
                if (yourSequenceChoice == 8)
                {
                    // Choice 8 keeps 5, 0 at the front, followed by 4 down to 1 in falling order.
                    iLineSequences = new int[] { 5, 0, 4, 3, 2, 1 };
                }
                if (yourSequenceChoice == 9)
                {
                    iLineSequences = new int[] { 4, 1, 2, 5, 0,3 };
                }
            }

            // Width 7 matches puzzles 2 and 9; every array in this block has seven entries, 0 to
            // 6.
            if (yourPiecesPerRow == 7)
            {
                if (yourSequenceChoice == 0)
                {
                    iLineSequences = new int[] { 4, 2, 5, 3, 6, 0, 1 };
                }
                if (yourSequenceChoice == 1)
                {
                    iLineSequences = new int[] { 1, 4, 5, 3, 0, 6, 2 };
                }
                if (yourSequenceChoice == 2)
                {
                    iLineSequences = new int[] { 5, 3, 0, 1, 6, 2, 4 };
                }
                if (yourSequenceChoice == 3)
                {
                    iLineSequences = new int[] { 3, 5, 1, 4, 2, 0, 6 };
                }
                if (yourSequenceChoice == 4)
                {
                    iLineSequences = new int[] { 6, 2, 4, 0, 1, 3, 5 };
                }
                if (yourSequenceChoice == 5)
                {
                    iLineSequences = new int[] { 0, 5, 3, 2, 4, 6, 1 };
                }
                if (yourSequenceChoice == 6)
                {
                    iLineSequences = new int[] { 5, 3, 4, 1, 2, 6, 0 };
                }
                if (yourSequenceChoice == 7)
                {
                    iLineSequences = new int[] { 2, 6, 0, 4, 1, 5, 3 };
                }
                if (yourSequenceChoice == 8)
                {
                    iLineSequences = new int[] { 3, 0, 6, 5, 2, 1, 4 };
                }
                if (yourSequenceChoice == 9)
                {
                    iLineSequences = new int[] { 6, 3, 1, 4, 5, 2,0 };
                }
            }
            // Width 8 matches puzzles 3, 4, 10 and 11. Choice 4 is close to a reversal: 7, 6, 4,
            // 5, 2, 1, 3, 0.
            if (yourPiecesPerRow == 8)
            {
                if (yourSequenceChoice == 0)
                {
                    iLineSequences = new int[] { 3, 1, 7, 2, 5, 6, 0, 4};
                }
                if (yourSequenceChoice == 1)
                {
                    // Choice 1 keeps the upper half 3, 4, 6, 7 mostly in rising order after 5, 2,
                    // 1, 0.
                    iLineSequences = new int[] { 5, 2, 1, 0, 3, 4, 6, 7 };
                }
                if (yourSequenceChoice == 2)
                {
                    iLineSequences = new int[] { 0, 7, 2, 1, 4, 6, 5, 3 };
                }
                if (yourSequenceChoice == 3)
                {
                    iLineSequences = new int[] { 6, 5, 0, 3, 1, 4, 7, 2 };
                }
                if (yourSequenceChoice == 4)
                {
                    iLineSequences = new int[] { 7, 6, 4, 5, 2, 1, 3, 0 };
                }
                if (yourSequenceChoice == 5)
                {
                    iLineSequences = new int[] { 4, 2, 5, 7, 0, 3, 1, 6 };
                }
                if (yourSequenceChoice == 6)
                {
                    iLineSequences = new int[] { 4, 3, 7, 6, 0, 2, 5, 1 };
                }
                if (yourSequenceChoice == 7)
                {
                    iLineSequences = new int[] { 2, 0, 3, 4, 7, 1, 6, 5 };
                }
                if (yourSequenceChoice == 8)
                {
                    iLineSequences = new int[] { 1, 4, 6, 0, 2, 3, 5, 7 };
                }
                if (yourSequenceChoice == 9)
                {
                    iLineSequences = new int[] { 6, 7,0 , 5, 2, 3, 1, 4 };
                }
            }
            // No puzzle uses 9 per line, but this size is still filled in, so a 9-wide table
            // needs no change here.
            if (yourPiecesPerRow == 9)
            {
                if (yourSequenceChoice == 0)
                {
                    // As with the other widths, each of these ten arrays holds 0 to 8 once each.
                    iLineSequences = new int[] { 4, 7, 8, 2, 6, 5, 3, 0, 1};
                }
                if (yourSequenceChoice == 1)
                {
                    iLineSequences = new int[] { 7, 1, 8, 3, 4, 6, 0, 5, 2};
                }
                if (yourSequenceChoice == 2)
                {
                    iLineSequences = new int[] { 1, 5, 6, 4, 8, 0, 7, 3, 2};
                }
                if (yourSequenceChoice == 3)
                {
                    iLineSequences = new int[] { 6, 3, 5, 8, 1, 7, 4, 2, 0 };
                }
                if (yourSequenceChoice == 4)
                {
                    iLineSequences = new int[] { 4, 6, 1, 0, 5, 2, 3, 7, 8 };
                }
                if (yourSequenceChoice == 5)
                {
                    iLineSequences = new int[] { 4, 5, 0, 8, 2, 1, 6, 7, 3 };
                }
                if (yourSequenceChoice == 6)
                {
                    iLineSequences = new int[] { 0,5, 8, 3, 6, 4, 2, 1, 7 };
                }
                if (yourSequenceChoice == 7)
                {
                    iLineSequences = new int[] { 2,5, 1, 8, 6, 3, 7, 0, 4 };
                }
                if (yourSequenceChoice == 8)
                {
                    iLineSequences = new int[] { 5,1, 6, 4, 0, 8, 3, 7, 2 };
                }
                if (yourSequenceChoice == 9)
                {
                    iLineSequences = new int[] { 6, 4, 1, 5, 0,3 , 7, 8,  2};
                }
            }
            // Width 10 matches puzzles 1 and 8.
            if (yourPiecesPerRow == 10)
            {
                if (yourSequenceChoice == 0)
                {
                    iLineSequences = new int[] { 7, 1, 9, 5, 8, 4, 0, 6, 2, 3 };
                }
                if (yourSequenceChoice == 1)
                {
                    iLineSequences = new int[] { 0, 6, 9, 7, 8, 3, 1, 5, 2,4 };
                }
                if (yourSequenceChoice == 2)
                {
                    iLineSequences = new int[] { 3, 9, 4, 7, 5, 0, 1, 6, 2, 8 };
                }
                if (yourSequenceChoice == 3)
                {
                    iLineSequences = new int[] { 2, 0, 8, 5, 1,4, 6, 9, 3, 7 };
                }
                if (yourSequenceChoice == 4)
                {
                    // The trailing comma inside the braces is allowed in C# and adds no element,
                    // so this array still has ten entries.
                    iLineSequences = new int[] { 1, 0, 4, 9, 8, 7, 2,5, 3 , 6,  };
                }
                if (yourSequenceChoice == 5)
                {
                    iLineSequences = new int[] {  3 ,0, 4, 7, 1, 2, 8, 9, 5, 6 };
                }
                if (yourSequenceChoice == 6)
                {
                    iLineSequences = new int[] {  8 ,9, 2,5, 6, 1, 3, 0, 4, 7 };
                }
                if (yourSequenceChoice == 7)
                {
                    iLineSequences = new int[] {7, 9, 3,8, 6, 4, 2, 5, 0, 1 };
                }
                if (yourSequenceChoice == 8)
                {
                    iLineSequences = new int[] { 8, 1, 2, 9, 6, 4, 5, 7, 3, 0 };
                }
                if (yourSequenceChoice == 9)
                {
                    // The last choice for width 10 ends with 4, 5, 6 in rising order, after 8, 2,
                    // 3, 9, 7, 0, 1.
                    iLineSequences = new int[] { 8, 2, 3, 9, 7, 0, 1, 4, 5, 6 };
                }
            }
            
        }//LoadLineSequences()

    }//GamePuzzle
}//PuzzleDrop
