using System;
using System.Collections.Generic;
using BrivaRix.CallaVik.ClimberPlaySDK.Data;
using UnityEngine;
using Random = System.Random;

namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    class CreateMap
    {
        List<string> allWord;
        public Dictionary<int, LevelConfigData> library;

        public CreateMap() {
            allWord = new List<string> {"LIGHT"};
            library = new Dictionary<int, LevelConfigData>();
        }

        public Dictionary<int, LevelConfigData> Config() {
            library.Clear();
            allWord = new List<string> {"LIGHT"};
            var allWordCopy = Tool_Compute.RandomArray(ConfigMgr.Instance.allWord);
            for (int i = 0; i < 100; i++) {
                var model = new LevelConfigData();
                model.LevelId = i + 1;
                var t = string.Empty;
                // Level 1 has no predecessor, so it starts at the origin with the first seed word.
                // Every later level is placed relative to the level before it.
                if (library.ContainsKey(model.LevelId - 1)) {
                    var last = library[model.LevelId - 1];
                    // This is the index of the previous word's last letter. For "LIGHT" it is 4.
                    var offset = last.Answer.Length - 1;
                    switch (last.Direction) {
                        case 0:
                            model.BeginPosX = last.BeginPosX;
                            // A positive X gives direction 2 and the word's last letter is
                            // matched. Zero or negative X gives direction 3 and its first letter
                            // is matched.
                            if (model.BeginPosX > 0) {
                                model.Direction = 2;
                                t = allWordCopy.Find(x =>
                                    x[x.Length - 1] == last.Answer[0]);
                            }
                            else {
                                model.Direction = 3;
                                t = allWordCopy.Find(x =>
                                    x[0] == last.Answer[0]);
                            }

                            // Direction 0 moves Y up by offset and direction 1 moves it down. From
                            // Y=0 after "LIGHT", the next word starts at Y=4.
                            model.BeginPosY = last.BeginPosY + offset;
                            break;
                        case 1:
                            model.BeginPosX = last.BeginPosX;
                            if (model.BeginPosX > 0) {
                                model.Direction = 2;
                                t = allWordCopy.Find(x =>
                                    x[x.Length - 1] == last.Answer[offset]);
                            }
                            else {
                                model.Direction = 3;
                                t = allWordCopy.Find(x =>
                                    x[0] == last.Answer[offset]);
                            }

                            model.BeginPosY = last.BeginPosY - offset;
                            break;
                        case 2:
                            model.Direction = 0;
                            model.BeginPosY = last.BeginPosY;
                            // The column moves left by offset. For example, X=10 after a
                            // five-letter word gives X=6.
                            model.BeginPosX = last.BeginPosX - offset;
                            t = allWordCopy.Find(x =>
                                x[x.Length - 1] == last.Answer[0]);
                            break;
                        case 3:
                            model.Direction = 0;
                            model.BeginPosY = last.BeginPosY;
                            model.BeginPosX = last.BeginPosX + offset;
                            t = allWordCopy.Find(x =>
                                x[x.Length - 1] == last.Answer[offset]);
                            break;
                    }

                    // No word in the pool joins the previous one: the map ends at that level.
                    if (t == null) break;
                    allWord.Add(t);
                }
                else {
                    model.Direction = 0;
                    model.BeginPosX = 0;
                    model.BeginPosY = 0;
                    t = allWord[0];
                }

                model.ThemeInfo = t;
                model.InitTheme = t;
                model.Answer = t;
                model.KeyboardLen = 12;
                // Add throws on a duplicate key, so the earlier Clear is what lets Config run more
                // than once.
                library.Add(model.LevelId, model);
                // Each pass reshuffles the list, so Find's first match can differ from level to
                // level.
                allWordCopy = Tool_Compute.RandomArray(allWordCopy);
            }

            return library;
        }
    }
}
