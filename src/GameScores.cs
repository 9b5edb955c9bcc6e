/*
 * Loads, ranks and saves a six-row high score table kept as an XML file inside a storage
 * container. When no connected device is cached, loading and saving each go through the storage
 * device selector and finish in a callback that may run later. BadLoad records whether the last
 * storage step failed. SeeIfNewHighScore inserts a score into the sorted table, names it after a
 * signed-in gamer and saves. A score that arrives before the table exists is held in iPendingScore
 * and entered when the load callback finishes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;

namespace PuzzleDrop
{
    public class GameScores
    {
        private const string DEFAULT_NAME = "No Name";

        public PlayerIndex piPlayerIndex;
        /// <summary>
        /// Cached after the first selector completes, so later loads and saves skip the selector
        /// while the device stays connected.
        /// </summary>
        private StorageDevice storageDevice;
        public HighScoreData entries;
        /// <summary>
        /// Handle from the last BeginShowStorageDeviceSelector call; both callbacks pass it to
        /// EndShowStorageDeviceSelector.
        /// </summary>
        IAsyncResult result;

        int iStorageDirection;
        // A score reached while the table was still loading; the load's callback enters it.
        int iPendingScore;
        /// <summary>
        /// Set together with iPendingScore and cleared once the load callback enters that score.
        /// </summary>
        bool bScorePending;

        public float fTextScale;
        public Vector2 vNamePosition, vNamePositionTemp, vScorePosition, vDatePosition;
        public Color cColor;
        /// <summary>
        /// True when no device is available or reading or writing failed. A successful load, a fill
        /// with defaults or a successful save sets it back to false.
        /// </summary>
        public bool BadLoad;

        readonly string highScoresFilename = "PuzzleDropMtSetScores.lst";
        readonly string containerName = "PuzzleDrop - Mountain Set";

        public GameScores(Vector2 yourOrigin, float fYourTextScale, PlayerIndex piYourPlayerIndex)
        {
            vNamePosition = yourOrigin;
            fTextScale = fYourTextScale;
            BadLoad = false;
            cColor = Color.White;
            this.piPlayerIndex = piYourPlayerIndex;

            // Divides the origin by one minus the scale. With scale 0.5, an origin of (100, 50)
            // becomes (200, 100).
            vNamePosition /= 1 - fTextScale;
            //Start loading game scores
            LoadGameScores();

        }

        public void LoadGameScores()
        {
            iStorageDirection = 0;
            if (storageDevice != null && storageDevice.IsConnected)
            {
                // A device is already known, so the callback runs at once with a null result and
                // the selector is skipped.
                GetHighScoresCallback(null);
            }
            else
            {
                result = Guide.BeginShowStorageDeviceSelector(GetHighScoresCallback, null);
            }
        }
        private void GetHighScoresCallback(IAsyncResult yourResult)
        {
            // A null result comes from the direct call, while a completed one carries the player's
            // device choice.
            if (yourResult != null && yourResult.IsCompleted)
            {
                storageDevice = Guide.EndShowStorageDeviceSelector(result);
            }
            else
            {
                if (storageDevice == null)
                {
                    // No device was chosen and none is cached, so the load is marked bad and
                    // entries is left as it was, with Count 0 if it was never loaded.
                    BadLoad = true;
                    return;
                }
            }

            // At this point, we are looping because if there is a problem with loading our score we are going to delete the file
            // but continue the loop back through the try statement.
            while (true)
            {
                try
                {
                    using (StorageContainer container = storageDevice.OpenContainer(containerName))
                    {
                        string filename = Path.Combine(container.Path, highScoresFilename);
                        // A missing file is not an error: the table starts from the built-in
                        // defaults, which are not written to storage until a new high score is
                        // saved.
                        if (!File.Exists(filename))
                        {
                            InitializeDefaultHighScores();
                            BadLoad = false;
                            break;
                        }
                        else
                        {
                            try
                            {
                                using (FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read))
                                {
                                    XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                                    // Replaces the whole table with the file's contents, including
                                    // its Count.
                                    entries = (HighScoreData)serializer.Deserialize(stream);

                                }
                            }
                            catch
                            {
                                // An unreadable file falls back to the defaults instead of failing
                                // the load.
                                InitializeDefaultHighScores();
                                BadLoad = false;
                                break;
                            }
                            BadLoad = false;

                        }
                    }
                    break; //goes with an infinite loop
                }
                catch (InvalidOperationException)
                {
                    try
                    {
                        //Corrupt file
                        storageDevice.DeleteContainer(containerName);
                        // Once the container is deleted the loop retries; with no file left, the
                        // next pass fills the defaults.
                        continue;
                    }
                    catch
                    {
                        // If the delete also fails, the load is marked bad and the loop ends at
                        // the break below.
                        BadLoad = true;
                    }
                }
                catch (Exception)
                {
                    // Any other error also ends the load as bad, without touching entries.
                    BadLoad = true;
                }
                break;
            }

            // A Count above zero confirms a table is in place before the held score is entered.
            if (bScorePending && !BadLoad && entries.Count > 0)
            {
                bScorePending = false;
                SeeIfNewHighScore(iPendingScore);
            }
        }

        /// <summary>
        /// Initialize the HighScoreData data holder with defaults.
        /// </summary>
        private void InitializeDefaultHighScores()
        {
            // Six rows in descending score order; SeeIfNewHighScore relies on that order to find
            // where a new score goes.
            entries = new HighScoreData(6);

            entries.PlayerName[0] = "Kestrel";
            entries.ScoreDate[0] = "10/01/2009";
            entries.Score[0] = 2500;

            entries.PlayerName[1] = "Juniper";
            entries.ScoreDate[1] = "10/05/2009";
            entries.Score[1] = 1870;

            entries.PlayerName[2] = "Orrin";
            entries.ScoreDate[2] = "10/12/2009";
            entries.Score[2] = 1130;

            entries.PlayerName[3] = "Tamsin";
            entries.ScoreDate[3] = "10/02/2009";
            entries.Score[3] = 400;

            entries.PlayerName[4] = "Bram";
            entries.ScoreDate[4] = "10/14/2009";
            entries.Score[4] = 380;

            entries.PlayerName[5] = "Wren";
            entries.ScoreDate[5] = "8/10/2009";
            entries.Score[5] = 220;

        }


        /// <summary>
        /// Rows are kept highest first, so a new score goes at the first row it strictly beats, and
        /// a tie stays below the older score. With scores 2500, 1870, 1130, 400, 380 and 220 and a
        /// new 500, the index is 3. Rows 3 and 4 shift down to 4 and 5, 220 falls off, and 500
        /// takes row 3. A score that beats no row changes nothing and saves nothing.
        /// </summary>
        public void SeeIfNewHighScore(int iNewScore)
        {
            // Count is 0 in a HighScoreData that was never filled, so this means the table has not
            // loaded yet.
            if (entries.Count == 0)
            {
                // The device selector may still be open, so the score waits for the load's
                // callback, which enters it once the table is there.
                iPendingScore = iNewScore;
                bScorePending = true;
                LoadGameScores();
                return;
            }


            //Determine if this is a possible new high score
            int iIndex = -1;
            for (int i = 0; i < entries.Count; i++)
            {
                if (iNewScore > entries.Score[i])
                {
                    iIndex = i;
                    break;
                }
            }
            if (iIndex > -1)
            {
                //Find the name of the player
                string playerName = "";
                // The name comes from the gamer signed in on this table's player index, then from
                // any signed-in gamer, then from the sign-in guide, and finally falls back to the
                // default name.
                if (Gamer.SignedInGamers[piPlayerIndex] == null)
                {
                    if (Gamer.SignedInGamers.Count > 0)
                    {
                        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                        {
                            playerName = gamer.Gamertag;
                            break;
                        }
                    }
                    else
                    {
                        try
                        {
                            Guide.ShowSignIn(1, false);
                            // The guide opens without blocking and the game loop runs it, so the
                            // name is read now rather than waiting here for it to close.
                            if (Gamer.SignedInGamers.Count == 0)
                            {
                                playerName = DEFAULT_NAME;
                            }
                            else if (Gamer.SignedInGamers[piPlayerIndex] != null)
                            {
                                playerName = Gamer.SignedInGamers[piPlayerIndex].Gamertag;
                            }
                            else if (Gamer.SignedInGamers.Count > 0)
                            {
                                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                                {
                                    playerName = gamer.Gamertag;
                                    break;
                                }
                            }
                            else
                            {
                                playerName = DEFAULT_NAME;
                            }
                        }
                        catch
                        {
                            // If showing the sign-in guide throws, the score is still recorded
                            // under the default name.
                            playerName = DEFAULT_NAME;
                        }
                    }
                }
                else
                {
                    playerName = Gamer.SignedInGamers[piPlayerIndex].Gamertag;
                }

                //Move the lower scores down until you get to this player
                for (int i = entries.Count - 1; i > iIndex; i--)
                {
                    // Walks up from the bottom so each row is copied before it is overwritten; the
                    // last row's old values are lost.
                    entries.PlayerName[i] = entries.PlayerName[i - 1];
                    entries.Score[i] = entries.Score[i - 1];
                    entries.ScoreDate[i] = entries.ScoreDate[i - 1];
                }
                //Reset this player
                entries.ScoreDate[iIndex] = DateTime.Now.ToString("MM/dd/yyyy");
                // The date above is stored as month/day/year text, the same form the default rows
                // use.
                entries.PlayerName[iIndex] = playerName;
                entries.Score[iIndex] = iNewScore;


                // Saved right away, though the save may itself wait on the storage device
                // selector.
                SaveHighScores();
            }
        }

        private void SaveHighScores()
        {
            // Never read.
            iStorageDirection = 1;

            // Reuses the cached device when it is connected, just as loading does.
            if (storageDevice != null && storageDevice.IsConnected)
            {
                SaveHighScoresCallback(null);
            }
            else
            {
                result = Guide.BeginShowStorageDeviceSelector(SaveHighScoresCallback, null);
            }

        }

        private void SaveHighScoresCallback(IAsyncResult yourResult)
        {
            // Same selector handling as the load callback; without a device the save is dropped
            // and BadLoad is set.
            if (yourResult != null && yourResult.IsCompleted)
            {
                storageDevice = Guide.EndShowStorageDeviceSelector(result);
            }
            else
            {
                if (storageDevice == null)
                {
                    BadLoad = true;
                    return;
                }
            }

            //Open a storage container.
            try
            {
                using (StorageContainer container = storageDevice.OpenContainer(containerName))
                {
                    // Create the file if it does not exist and open it for writing.
                    string filename = Path.Combine(container.Path, highScoresFilename);
                    try
                    {
                        // FileMode.Create truncates any existing file, so the whole table is
                        // rewritten on each save.
                        using (FileStream stream = File.Open(filename, FileMode.Create))
                        {

                            XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                            serializer.Serialize(stream, entries);

                        }
                    }
                    catch
                    {
                        // A write failure returns before BadLoad is cleared below.
                        BadLoad = true;
                        return;
                    }
                    BadLoad = false;
                }
            }
            catch
            {
                BadLoad = true;
            }
        }

        /// <summary>
        /// Because this is a struct, an unassigned field has null arrays and Count 0, which
        /// SeeIfNewHighScore treats as not loaded. XmlSerializer writes its public arrays and
        /// Count.
        /// </summary>
        [Serializable]
        public struct HighScoreData
        {
            // Storing the different pieces of data using a single serializable type makes bundling all of them up together a lot easier.
            // We can also easily tack on extra elements in the future by adding new fields to HighScoreData.
            public string[] PlayerName;
            public int[] Score;
            public string[] ScoreDate;

            /// <summary>
            /// The number of rows; the constructor gives all three arrays this length.
            /// </summary>
            public int Count;

            public HighScoreData(int count)
            {
                PlayerName = new string[count];
                Score = new int[count];
                ScoreDate = new string[count];
                Count = count;
            }
        }
    }       
}
