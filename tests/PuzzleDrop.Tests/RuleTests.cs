/*
 * Checks the game's building blocks one at a time, without running frames: the option widgets'
 * cycling and highlight encoding, the twelve puzzle tables and their line orders, score
 * multipliers and reset, the saved high-score table, and new-press keyboard input. Option widgets
 * store iActive as the value × 2, plus 1 while their line is highlighted, and several asserts
 * compute that directly. The high-score test works in a fresh save folder found through
 * XDG_DATA_HOME, and the keyboard test feeds keys through GameDriver.KeysDown.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BriviVan;
using Xunit;

namespace PuzzleDrop.Tests
{
    /// <summary>
    /// The rules the game rests on: option cycling, the puzzle tables, scoring, the high-score
    /// table and new-press input.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void BackgroundOptionCyclesOnlyWhileHighlighted()
        {
            OptionsBackground optBackground = new OptionsBackground();
            // A new background option starts at Light, not highlighted; Left then returns Light
            // and leaves iActive at the even value Light × 2, so nothing changes.
            Assert.Equal(eBackgrounds.Light, optBackground.ChangeActiveOption((int)eDirection.kLeft));
            Assert.Equal((int)eBackgrounds.Light * 2, optBackground.iActive);

            // Highlighting the line makes iActive odd, and from now on Left and Right change the
            // value.
            optBackground.ChangeActiveLine();
            eBackgrounds[] eLeftRing = { eBackgrounds.None, eBackgrounds.Embossed, eBackgrounds.EmbossedWB, eBackgrounds.Light };
            foreach (eBackgrounds eExpected in eLeftRing)
            {
                Assert.Equal(eExpected, optBackground.ChangeActiveOption((int)eDirection.kLeft));
                Assert.Equal((int)eExpected * 2 + 1, optBackground.iActive);
            }
            // Going right walks the left ring backwards: from Light to EmbossedWB, Embossed, None
            // and back to Light.
            foreach (eBackgrounds eExpected in eLeftRing.Reverse().Skip(1).Append(eBackgrounds.Light))
            {
                Assert.Equal(eExpected, optBackground.ChangeActiveOption((int)eDirection.kRight));
            }
            optBackground.ChangeActiveLine();
            // Leaving the line drops the highlight bit, so iActive is even again and the normal
            // texture is shown.
            Assert.Equal((int)eBackgrounds.Light * 2, optBackground.iActive);
            Assert.Same(optBackground.txLightNormal, optBackground.GetActiveTexture());
        }

        [Fact]
        public void SoundOptionCyclesBothWays()
        {
            OptionsSounds optSounds = new OptionsSounds();
            optSounds.ChangeActiveLine();
            // Left moves from the starting value to None, then Soft, then Upbeat; Right goes back
            // one step to Soft.
            Assert.Equal(eSounds.None, optSounds.ChangeActiveOption((int)eDirection.kLeft));
            Assert.Equal(eSounds.Soft, optSounds.ChangeActiveOption((int)eDirection.kLeft));
            Assert.Equal(eSounds.Upbeat, optSounds.ChangeActiveOption((int)eDirection.kLeft));
            Assert.Equal(eSounds.Soft, optSounds.ChangeActiveOption((int)eDirection.kRight));
            Assert.Equal((int)eSounds.Soft * 2 + 1, optSounds.iActive);
            // A new sound option sits at (-15, -15).
            Assert.Equal(new Vector2(-15, -15), optSounds.vPosition);
        }

        [Fact]
        public void YesNoOptionFlipsTheChoiceAndTheHighlightApart()
        {
            OptionsYesNo optRotation = new OptionsYesNo();
            // Sets No with the line highlighted, which is the NoActive code.
            optRotation.iActive = (int)eRotation.No * 2 + 1;
            Assert.Equal((int)eIYesNo.NoActive, optRotation.iActive);
            // With no direction given, each call flips between Yes and No.
            Assert.Equal(eYesNo.Yes, optRotation.ChangeActiveOption());
            Assert.Equal((int)eIYesNo.YesActive, optRotation.iActive);
            // Leaving the line keeps Yes and only drops the highlight.
            optRotation.ChangeActiveLine();
            Assert.Equal((int)eIYesNo.YesNormal, optRotation.iActive);
            Assert.Equal(eYesNo.Yes, optRotation.ChangeActiveOption());
            Assert.Equal(eYesNo.No, optRotation.ChangeActiveOption());
            // Yes turns pieces (Locals.Off); No, the start value, keeps them upright (Locals.On).
            Assert.Equal((int)Locals.Off, (int)eYesNo.Yes);
            Assert.Equal((int)Locals.On, (int)eYesNo.No);
        }

        [Fact]
        public void PuzzleTablesFillWholeLinesAndEveryOrderDealsEachColumnOnce()
        {
            GamePuzzle gamePuzzle = new GamePuzzle();
            int iAll = 0;
            // Twelve puzzles are checked: each fills only whole lines, holds at most 100 pieces,
            // and together they hold 657.
            for (int iPuzzle = 0; iPuzzle < 12; iPuzzle++)
            {
                gamePuzzle.LoadPuzzleData(iPuzzle);
                Assert.Equal(0, gamePuzzle.iTotalPieces % gamePuzzle.iTotalPiecesPerLine);
                Assert.True(gamePuzzle.iTotalPieces <= 100);
                iAll += gamePuzzle.iTotalPieces;
            }
            Assert.Equal(657, iAll);
            // For 5 to 10 pieces per line and every random choice up to iMaxForRandom, the line
            // order is a permutation of the columns.
            for (int iPerRow = 5; iPerRow <= 10; iPerRow++)
            {
                for (int iChoice = 0; iChoice <= gamePuzzle.iMaxForRandom; iChoice++)
                {
                    gamePuzzle.LoadLineSequences(iPerRow, iChoice);
                    Assert.Equal(Enumerable.Range(0, iPerRow), gamePuzzle.iLineSequences.OrderBy(i => i));
                }
            }
        }

        [Fact]
        public void ScoringMultipliesEarnedBonusesAndResetStartsClean()
        {
            GameScoring gameScoring = new GameScoring();
            gameScoring.ResetScore();
            gameScoring.ChangeBackgroundType((int)eBackgrounds.Light);
            gameScoring.UpdateScore(0, 0);
            // Light with no earned bonus scores the base 100 for one piece.
            Assert.Equal(100, gameScoring.iTotalScore);

            gameScoring.ChangeBackgroundType((int)eBackgrounds.None);
            // Switching to None clears the flag Light had.
            Assert.Equal(0, gameScoring.iGets_fBackgroundBonus[(int)eBackgrounds.Light]);
            gameScoring.iGets_fRotationLineBonus = -1;
            gameScoring.iGets_fFasterKeyLineBonus[10] = 3;
            gameScoring.UpdateScore(0, 10);
            // For index 10, whose fast-drop entry was set, 100 × 2 (None) × 1.5 (rotation) × 1.2 =
            // 360; index 9 has no entry, so it adds 300.
            Assert.Equal(100 + 360, gameScoring.iTotalScore);
            gameScoring.UpdateScore(0, 9);
            Assert.Equal(100 + 360 + 300, gameScoring.iTotalScore);

            gameScoring.iNoTankItemsBonus = gameScoring.iNoTankItemsBonus * 18;
            gameScoring.NoTankPiecesBonus();
            // The no-tank bonus starts at 50 per reset, so × 18 makes 900, added to the 760
            // already scored.
            Assert.Equal(760 + 900, gameScoring.iTotalScore);

            gameScoring.bHadATankItem = true;
            gameScoring.ResetScore();
            Assert.Equal(0, gameScoring.iTotalScore);
            Assert.False(gameScoring.bHadATankItem);
            Assert.Equal(50, gameScoring.iNoTankItemsBonus);
            Assert.Equal(0, gameScoring.iGets_fFasterKeyLineBonus[10]);
            gameScoring.UpdateScore(0, 10);
            // Reset clears the fast-drop entries and the rotation flag but keeps the None
            // background, so index 10 now scores 100 × 2 = 200.
            Assert.Equal(200, gameScoring.iTotalScore);
        }

        [Fact]
        public void HighScoreTableRanksSavesAndFallsBackToDefaults()
        {
            GameDriver.NewSaveFolder();
            GameScores gsScores = new GameScores(new Vector2(667, 348), 0.8f, PlayerIndex.One);
            // 220 only ties the lowest default entry, so the table stays the same and no .lst file
            // is written.
            gsScores.SeeIfNewHighScore(220);
            Assert.Equal(new[] { 2500, 1870, 1130, 400, 380, 220 }, gsScores.entries.Score);
            Assert.Equal(0, Directory.GetFiles(System.Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "*.lst", SearchOption.AllDirectories).Length);
            gsScores.SeeIfNewHighScore(2000);
            // 2000 enters at index 1 under the default name, and 220 drops off the end.
            Assert.Equal(new[] { 2500, 2000, 1870, 1130, 400, 380 }, gsScores.entries.Score);
            Assert.Equal(new[] { "Kestrel", "No Name", "Juniper", "Orrin", "Tamsin", "Bram" }, gsScores.entries.PlayerName);

            // A new instance reads the file just saved, so scores and dates match.
            GameScores gsAgain = new GameScores(new Vector2(667, 348), 0.8f, PlayerIndex.One);
            Assert.Equal(gsScores.entries.Score, gsAgain.entries.Score);
            Assert.Equal(gsScores.entries.ScoreDate, gsAgain.entries.ScoreDate);

            string sFile = Directory.GetFiles(System.Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "*.lst", SearchOption.AllDirectories).Single();
            File.WriteAllText(sFile, "not a table");
            // An unreadable file falls back to the default table and still leaves BadLoad false.
            GameScores gsBroken = new GameScores(new Vector2(667, 348), 0.8f, PlayerIndex.One);
            Assert.False(gsBroken.BadLoad);
            Assert.Equal(new[] { 2500, 1870, 1130, 400, 380, 220 }, gsBroken.entries.Score);
        }

        [Fact]
        public void KeyCountsAsPressedOnlyInItsFirstFrame()
        {
            if (GameDriver.KeysDown == null)
            {
                // When GameDriver.KeysDown is null, an empty list is put into Keyboard's private
                // static _keys field by reflection, and the steps below change the pressed keys
                // through KeysDown.
                typeof(Keyboard).GetField("_keys", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new List<Keys>());
            }
            KeyboardHandler keyboard = new KeyboardHandler();
            GameDriver.KeysDown.Clear();
            // The first Update with no keys down sets the previous state the next frame compares
            // with.
            keyboard.Update();
            GameDriver.KeysDown.Add(Keys.Enter);
            keyboard.Update();
            Assert.True(keyboard.WasKeyPressed(Keys.Enter));
            keyboard.Update();
            // In its second frame Enter no longer counts as pressed but still counts as held.
            Assert.False(keyboard.WasKeyPressed(Keys.Enter));
            Assert.True(keyboard.IsHoldingKey(Keys.Enter));
            GameDriver.KeysDown.Clear();
            keyboard.Update();
            Assert.False(keyboard.IsHoldingKey(Keys.Enter));
        }
    }
}
