/*
 * Builds a chain of up to 100 word levels, keyed by level number, where each word starts from a
 * cell of the previous word and shares a letter with it. Level 1 is always "LIGHT", going up from
 * (0,0). Each later level is derived only from the level before it: it gets a direction, a start
 * cell and a word from ConfigMgr.Instance.allWord whose first or last letter matches a letter of
 * the previous answer. Vertical words are followed by horizontal ones and horizontal words by a
 * ToTop word, so the path zigzags.
 */
using System;
using System.Collections.Generic;
using BrivaRix.CallaVik.ClimberPlaySDK.Data;
using UnityEngine;
using Random = System.Random;

namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    class CreateMap
    {
        /// <summary>
        /// Holds the starting word at index 0, with each chained word appended after it.
        /// </summary>
        List<string> allWord;
        /// <summary>
        /// Generated levels keyed by LevelId, starting at 1.
        /// </summary>
        public Dictionary<int, LevelConfigData> library;

        public CreateMap() {
            allWord = new List<string> {"LIGHT"};
            library = new Dictionary<int, LevelConfigData>();
        }

        /// <summary>
        /// Clears and refills the same library dictionary, so the returned reference is the field
        /// itself and earlier results are lost on each call.
        /// </summary>
        public Dictionary<int, LevelConfigData> Config() {
            library.Clear();
            // Resetting here makes level 1 "LIGHT" on every call, whatever earlier calls appended.
            allWord = new List<string> {"LIGHT"};
            var allWordCopy = Tool_Compute.RandomArray(ConfigMgr.Instance.allWord);
            for (int i = 0; i < 100; i++) {
                var model = new LevelConfigData();
                model.LevelId = i + 1;
                var word = string.Empty;
                // Levels are added in order with no gaps, so only level 1 finds no predecessor and
                // takes the else branch.
                if (library.ContainsKey(model.LevelId - 1)) {
                    var last = library[model.LevelId - 1];
                    // Index of the previous answer's last letter, which is also the cell distance
                    // from its start to its end; this is 4 for "LIGHT".
                    var offset = last.Answer.Length - 1;
                    switch (last.Direction) {
                        case (int)WordDirection.ToTop:
                            model.BeginPosX = last.BeginPosX;
                            // A positive X gives ToLeft and the word's last letter is matched.
                            // Zero or negative X gives ToRight and its first letter is matched.
                            if (model.BeginPosX > 0) {
                                model.Direction = (int)WordDirection.ToLeft;
                                word = allWordCopy.Find(x =>
                                    x[x.Length - 1] == last.Answer[0]);
                            }
                            else {
                                model.Direction = (int)WordDirection.ToRight;
                                word = allWordCopy.Find(x =>
                                    x[0] == last.Answer[0]);
                            }

                            // ToTop moves Y up by offset and ToBottom moves it down. From
                            // Y=0 after "LIGHT", the next word starts at Y=4.
                            model.BeginPosY = last.BeginPosY + offset;
                            break;
                        case (int)WordDirection.ToBottom:
                            model.BeginPosX = last.BeginPosX;
                            // The same split on X as in ToTop, but the match uses the previous
                            // answer's last letter and Y moves down by offset.
                            if (model.BeginPosX > 0) {
                                model.Direction = (int)WordDirection.ToLeft;
                                word = allWordCopy.Find(x =>
                                    x[x.Length - 1] == last.Answer[offset]);
                            }
                            else {
                                model.Direction = (int)WordDirection.ToRight;
                                word = allWordCopy.Find(x =>
                                    x[0] == last.Answer[offset]);
                            }

                            model.BeginPosY = last.BeginPosY - offset;
                            break;
                        // A ToLeft word is followed by a ToTop word starting offset cells to the
                        // left on the same row, whose last letter equals the previous answer's
                        // first letter.
                        case (int)WordDirection.ToLeft:
                            model.Direction = (int)WordDirection.ToTop;
                            model.BeginPosY = last.BeginPosY;
                            model.BeginPosX = last.BeginPosX - offset;
                            word = allWordCopy.Find(x =>
                                x[x.Length - 1] == last.Answer[0]);
                            break;
                        // For example, after "LEMON" going right from (0,4), the next word goes up
                        // from (4,4) and must end in 'N'.
                        case (int)WordDirection.ToRight:
                            model.Direction = (int)WordDirection.ToTop;
                            model.BeginPosY = last.BeginPosY;
                            model.BeginPosX = last.BeginPosX + offset;
                            word = allWordCopy.Find(x =>
                                x[x.Length - 1] == last.Answer[offset]);
                            break;
                    }

                    // No word in the pool joins the previous one: the map ends at that level.
                    if (word == null) break;
                    allWord.Add(word);
                }
                else {
                    model.Direction = (int)WordDirection.ToTop;
                    model.BeginPosX = 0;
                    model.BeginPosY = 0;
                    word = allWord[0];
                }

                // The chosen word fills the theme, the initial theme and the answer alike.
                model.ThemeInfo = word;
                model.InitTheme = word;
                model.Answer = word;
                model.KeyboardLen = 12;
                library.Add(model.LevelId, model);
                // Find takes the first match in list order, so the next level searches the list
                // that Tool_Compute.RandomArray returns here.
                allWordCopy = Tool_Compute.RandomArray(allWordCopy);
            }

            return library;
        }
    }
}
