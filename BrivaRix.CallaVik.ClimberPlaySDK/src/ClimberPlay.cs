/*
 * Keeps the state of one word puzzle: a straight run of letter cells laid out on a grid from a
 * start position, plus a set of letter keys the player taps to fill them. One of the Init methods,
 * or SetSaveData, must run first, because the methods that map cells to answer letters read the
 * level's direction and answer from the fields they set. After that, UseKey and UnUsedCell move
 * letters between keys and cells, the hint and discard methods pin correct letters or retire
 * surplus keys, and GameFinish and CellFull report progress. Cells and keys stay linked through
 * each cell's CharFormKeyboardId, which holds a key's Id, and the methods here update both sides
 * together. GetSaveData and SetSaveData carry that state through a JSON string.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;
using BrivaRix.CallaVik.ClimberPlaySDK.Data;
using Newtonsoft.Json;

namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    class ClimberPlay
    {
        /// <summary>
        /// Shape written by GetSaveData and read by SetSaveData. It holds only the answer,
        /// direction, both lists and the pin's cell Id, so level fields such as the start position,
        /// level Id, raw KeyboardList and DefaultLock are not part of a save.
        /// </summary>
        class SaveData
        {
            public WordDirection Direction;
            /// <summary>
            /// -1 stays when GetSaveData finds no pinned cell; SetSaveData then searches the cells
            /// for this Id.
            /// </summary>
            public int PinId = -1;
            public string Answer = string.Empty;
            public List<WordCellData> WordCellArray = new List<WordCellData>();
            public List<KeyboardData> KeyboardArray = new List<KeyboardData>();
        }


        /// <summary>
        /// Level the current cells were built from. After the cells and keys are built only its
        /// Direction is read, which is why SetSaveData can stand in a LevelData holding just the
        /// saved direction and answer.
        /// </summary>
        LevelData tempLevelData;
        /// <summary>
        /// Cell placed at the pin position during a playing Init, or found again by Id in
        /// SetSaveData; stays null when no cell sits on that position.
        /// </summary>
        WordCellData pinCell;

        /// <summary>
        /// Cells in build order, starting at BeginPos and stepping in the level's direction. For
        /// ToBottom and ToRight this is also the answer's letter order; for ToTop and ToLeft the
        /// answer runs from the last element back to the first, which GetIndexFromTargetIndex
        /// accounts for.
        /// </summary>
        List<WordCellData> wordCellArray = new List<WordCellData>();
        /// <summary>
        /// Keys in display order. Keys are looked up by Id rather than by list position, so
        /// reordering this list keeps every cell's link valid.
        /// </summary>
        List<KeyboardData> keyboardArray = new List<KeyboardData>();

        /// <summary>
        /// Answer text for the current cells; its length sets the cell count, and its single
        /// characters are compared with cell and key Words as strings.
        /// </summary>
        string answer = string.Empty;

        /// <summary>
        /// (-1, -1), passed as the pin position by the two inits that do not play. SetWordCell only
        /// looks at the pin position in the playing state, so the value has no effect there.
        /// </summary>
        Vector2Int errorPos = Vector2Int.one * -1;

        //保存器配置
        JsonSerializerSettings tempJsonSerializerSettings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.None
        };

        #region 关卡初始化相关
        /// <summary>
        /// 初始化关卡地图
        /// </summary>
        /// <param name="initData"></param>
        public void Init(LevelData initData , Vector2Int pinPos)//pin need 
        {
            // Builds the cells in the playing state with the letter at pinPos already shown, then
            // builds the keys. A pinPos that matches no cell leaves every cell empty and pinCell
            // null.
            SetWordCell(initData, CellStateType.WordPlaying , pinPos);
        }

        /// <summary>
        /// 初始化关卡地图（完成版本）
        /// </summary>
        /// <param name="initData"></param>
        public void InitWithFinished(LevelData initData)
        {
            // Every cell gets its answer letter in WordFinish state; the key list is left as it
            // was, since only the playing state rebuilds it.
            SetWordCell(initData, CellStateType.WordFinish,errorPos);
        }

        /// <summary>
        /// 初始化关卡地图（未开始版本）
        /// </summary>
        /// <param name="initData"></param>
        public void InitWithUnPlay(LevelData initData)
        {
            // Every cell is created empty in WordUnPlay state; as with the finished version, keys
            // are not rebuilt.
            SetWordCell(initData, CellStateType.WordUnPlay , errorPos);
        }

        /// <summary>
        /// 填充Cell组件
        /// </summary>
        void SetWordCell(LevelData initData ,CellStateType targetState , Vector2Int pinPos)
        {
            // Both fields must be set before the overload below runs, because it reads the answer
            // length, start position, direction and level Id from them.
            tempLevelData = initData;
            answer = initData.Answer;
            SetWordCell(targetState , pinPos);
            // Keys depend on pinCell, so they can only be built after the cells; the other two
            // states keep whatever keys an earlier call left.
            switch (targetState)
            {
                case CellStateType.WordUnPlay:
                    break;
                case CellStateType.WordFinish:
                    break;
                case CellStateType.WordPlaying:
                    SetKeyboard();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds wordCellArray from tempLevelData and answer: one cell per letter, positioned
        /// along the level's direction, with state and letter set by targetState.
        /// </summary>
        void SetWordCell(CellStateType targetState,Vector2Int pinPos)
        {
            wordCellArray.Clear();
            pinCell = null;

            //单词长度 格子个数
            // One cell per answer letter, so an empty answer gives no cells. GameFinish then
            // compares two empty strings and returns true.
            for (int i = 0,max = answer.Length; i < max; i++)
            {
                WordCellData cellData = new WordCellData();

                cellData.State = targetState;

                // Cell i sits i steps from BeginPos: ToTop adds to y, ToBottom subtracts from y,
                // ToLeft subtracts from x, ToRight adds to x. Example: BeginPos (5,2), ToLeft, i =
                // 2 gives (3,2).
                switch (tempLevelData.Direction)
                {
                    case WordDirection.ToTop:
                        cellData.Pos = tempLevelData.BeginPos + new Vector2Int(0, i);
                        break;
                    case WordDirection.ToBottom:
                        cellData.Pos = tempLevelData.BeginPos + new Vector2Int(0, (-1) * i);
                        break;
                    case WordDirection.ToLeft:
                        cellData.Pos = tempLevelData.BeginPos + new Vector2Int((-1) * i, 0);
                        break;
                    case WordDirection.ToRight:
                        cellData.Pos = tempLevelData.BeginPos + new Vector2Int(i, 0);
                        break;
                }
                // The Id is derived from the grid position alone, so cells at the same position in
                // different words get the same Id. Example: position (3,2) gives 100 + 200 + 3 =
                // 303.
                cellData.Id = 100 + cellData.Pos.y * 100 + cellData.Pos.x;

                cellData.LevelId = tempLevelData.LevelId;

                int tempMaxIndex = answer.Length - 1;

                switch (targetState)
                {
                    case CellStateType.WordUnPlay:

                        cellData.Word = string.Empty;
                        break;

                    case CellStateType.WordFinish:

                        // ToTop and ToLeft fill the answer from the far end. Example: answer CAT,
                        // ToLeft from (5,0): element 0 at (5,0) gets T, element 1 at (4,0) gets A,
                        // element 2 at (3,0) gets C, so the word reads C A T from left to right.
                        switch (tempLevelData.Direction)
                        {
                            case WordDirection.ToTop:
                                cellData.Word = answer[tempMaxIndex - i].ToString();
                                break;
                            case WordDirection.ToBottom:
                                cellData.Word = answer[i].ToString();
                                break;
                            case WordDirection.ToLeft:
                                cellData.Word = answer[tempMaxIndex - i].ToString();
                                break;
                            case WordDirection.ToRight:
                                cellData.Word = answer[i].ToString();
                                break;
                        }

                        break;

                    case CellStateType.WordPlaying:

                        // Only the cell whose position equals pinPos gets its letter, chosen with
                        // the same direction rule as the finished state.
                        if (cellData.Pos.x == pinPos.x && cellData.Pos.y == pinPos.y)
                        {
                            cellData.PlayState = CellPlayStateType.WordPin;
                            // pinCell is cleared before the cells are built, so no pin of an
                            // earlier Init stays in place.
                            pinCell = cellData;

                            switch (tempLevelData.Direction)
                            {
                                case WordDirection.ToTop:
                                    cellData.Word = answer[tempMaxIndex - i].ToString();
                                    break;
                                case WordDirection.ToBottom:
                                    cellData.Word = answer[i].ToString();
                                    break;
                                case WordDirection.ToLeft:
                                    cellData.Word = answer[tempMaxIndex - i].ToString();
                                    break;
                                case WordDirection.ToRight:
                                    cellData.Word = answer[i].ToString();
                                    break;
                            }
                        }
                        else
                        {
                            // All other cells start empty, which is the state GetUnUsedCell and
                            // UseKey look for.
                            cellData.PlayState = CellPlayStateType.WordPlayEmpty;
                            cellData.Word = string.Empty;
                        }

                        break;
                }
                wordCellArray.Add(cellData);
            }
        }


        /// <summary>
        /// Builds one key per entry of KeyboardList, using the list index as the key Id, and marks
        /// at most one key PinCell as the source of the pinned cell's letter.
        /// </summary>
        void SetKeyboard()
        {
            bool isPined = false;
            keyboardArray.Clear();
            for (int i = 0, max = tempLevelData.KeyboardList.Count; i < max; i++)
            {
                KeyboardData keyboardData = new KeyboardData();

                keyboardData.Id = i;
                keyboardData.Word = tempLevelData.KeyboardList[i];

                // With DefaultLock at -1, the first key whose letter equals the pinned cell's
                // letter is locked; later keys with the same letter stay Normal, so a repeated
                // letter keeps a usable copy. Without a pin every key is Normal.
                if (tempLevelData.DefaultLock == -1)//可见
                {
                    if (isPined == false && pinCell != null)
                    {
                        if (keyboardData.Word == pinCell.Word)//固定该位置
                        {
                            keyboardData.State = KeyboardStateType.PinCell;
                            pinCell.CharFormKeyboardId = keyboardData.Id;
                            isPined = true;
                        }
                        else
                        {
                            keyboardData.State = KeyboardStateType.Normal;
                        }
                    }
                    else
                    {
                        keyboardData.State = KeyboardStateType.Normal;
                    }
                }
                else//锁住
                {
                    // Otherwise DefaultLock names the key index to lock directly, whatever its
                    // letter.
                    if (i == tempLevelData.DefaultLock)
                    {
                        keyboardData.State = KeyboardStateType.PinCell;
                        pinCell.CharFormKeyboardId = keyboardData.Id;
                        isPined = true;
                    }
                    else
                    {
                        keyboardData.State = KeyboardStateType.Normal;
                    }
                }
                keyboardArray.Add(keyboardData);
            }

        }

        #endregion

        #region 事件相关
        /// <summary>
        /// 使用一个按键
        /// </summary>
        /// <param name="keyboardId"></param>
        public bool UseKey(int keyboardId)
        {
            //这里进行状态验证，将指定cell的值进行设置
            bool result = false;

            // Puts the key's letter into the first empty cell in answer order. Returns false when
            // no cell is empty, when no key has this Id, or when the key is not Normal (already
            // chosen, pinned or discarded).
            WordCellData emptyCell = GetUnUsedCell();
            if (emptyCell != null)
            {
                KeyboardData keyboardData = keyboardArray.Find(x => x.Id == keyboardId);
                if (keyboardData != null && keyboardData.State == KeyboardStateType.Normal)
                {
                    keyboardData.State = KeyboardStateType.Choose;

                    // This link back to the key lets UnUsedCell, CleanLastWords and the hints give
                    // the key back later.
                    emptyCell.CharFormKeyboardId = keyboardData.Id;
                    emptyCell.Word = keyboardData.Word;
                    emptyCell.PlayState = CellPlayStateType.WordPlayFull;

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 取消使用一个按键
        /// </summary>
        /// <param name="CardId"></param>
        public bool UnUsedCell(int CardId)
        {
            bool result = false;

            // CardId is a cell Id from the position formula, not a list index. Only cells the
            // player filled can be cleared; pinned cells are WordPin and stay.
            WordCellData target = wordCellArray.Find(x => x.Id == CardId);
            if(target != null && target.PlayState == CellPlayStateType.WordPlayFull)
            {
                KeyboardData keyboardData = keyboardArray.Find(x => x.Id == target.CharFormKeyboardId);
                // The cell is cleared only if its key is found; the key goes back to Normal so it
                // can be tapped again.
                if(keyboardData != null)
                {
                    keyboardData.State = KeyboardStateType.Normal;
                    target.CharFormKeyboardId = -1;
                    target.Word = string.Empty;
                    target.PlayState = CellPlayStateType.WordPlayEmpty;
                    result = true;
                }
            }
            return result;
        }


        /// <summary>
        /// Returns the live list, not a copy, so changes the caller makes show up in this object's
        /// state. SetSaveData assigns a new list, so a reference held from before it is no longer
        /// the one used.
        /// </summary>
        public List<WordCellData> GetCellMap()
        {
            return wordCellArray;
        }

        /// <summary>
        /// Also the live list; ShuffleKeyboard and SetSaveData reassign this field, so fetch it
        /// again after either.
        /// </summary>
        public List<KeyboardData> GetKeyboardMap()
        {
            return keyboardArray;
        }

        public string GetAnswer()
        {
            return answer;
        }

        /// <summary>
        /// For each answer letter in order, takes the first key with that letter whose Id is not
        /// yet taken, so repeated letters map to different keys. Example: answer ALL with keys 0:L,
        /// 1:A, 2:L gives [1, 0, 2]. Key state is ignored, and a letter with no free key is
        /// skipped, giving a shorter list.
        /// </summary>
        public List<int> GetAnswerKeyboardArray()
        {
            //这里需要注意，我们需要根据答案顺序组建正确方案
            //特殊情况处理：假定答案 具有 重复字母 那么不能用 相同 id 的键盘 来代表
            /*
             eg:
                 A AA LL
             */
            List<int> result = new List<int>();

            for (int i = 0, max = answer.Length; i < max; i++)//遍历答案字母
            {
                string word = answer[i].ToString();

                for (int j = 0, jMax = keyboardArray.Count; j < jMax; j++)//遍历键盘字母
                {
                    KeyboardData keyboardData = keyboardArray[j];
                    if (keyboardData.Word == word && result.Contains(keyboardData.Id) == false)
                    {
                        result.Add(keyboardData.Id);
                        break;
                    }
                }
            }
            return result;
        }
        #endregion


        #region 状态事件
        /// <summary>
        /// 判断游戏是否完成
        /// </summary>
        /// <returns></returns>
        public bool GameFinish()
        {
            // Reads cells in answer order up to the first empty one, so pinned and player letters
            // both count, and a gap anywhere makes the read string shorter than the answer.
            if(GetWordFromCellArray() == answer)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 该base格子是否填满
        /// </summary>
        /// <returns></returns>
        public bool CellFull()
        {
            // True when no cell is WordPlayEmpty, whether the letters in them are right or not.
            if(GetUnUsedCell() == null)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 提示以及特殊事件
        /// <summary>
        /// 提示算法
        /// </summary>
        /// <returns></returns>
        public bool HintAChar()
        {
            // Tries to pin the letter of the first empty cell from a free key; if that fails, for
            // example because every cell is filled, it corrects a wrong player letter instead.
            // Returns false when neither step changes anything.
            bool tempResult = false;

            //1. 尝试从 键盘中拿出
            tempResult = TryHintFormKeyboard();

            if (tempResult == false)
            {
                //2. 尝试从 错误的位置拿取
                tempResult = TryHintFromFirst();
            }
            return tempResult;
        }

        /// <summary>
        /// 提示算法步骤一：从键盘中提取
        /// </summary>
        /// <returns></returns>
        bool TryHintFormKeyboard()
        {
            bool isSetState = false;

            // Works only on the first empty cell in answer order; GetIndexFormCell turns its list
            // position into the answer index. Example: ToLeft with three cells, element 2 empty,
            // gives answer index 0.
            WordCellData wordCellData = GetUnUsedCell();
            if (wordCellData != null)
            {
                int index = GetIndexFormCell(wordCellData);
                char ch = answer[index];
                string targetChar = ch.ToString();

                // Only a Normal key may be used, and List.Find returns the first match in the
                // current key order. If every key with this letter is chosen, pinned or discarded,
                // this step fails and HintAChar moves on.
                KeyboardData keyboardData = keyboardArray.Find(x => x.State == KeyboardStateType.Normal && x.Word == targetChar);
                if (keyboardData != null)
                {
                    // Pinning marks the cell WordPin, so UnUsedCell, CleanInput and CleanLastWords
                    // leave it alone from now on.
                    keyboardData.State = KeyboardStateType.PinCell;
                    wordCellData.CharFormKeyboardId = keyboardData.Id;
                    wordCellData.Word = targetChar;
                    wordCellData.PlayState = CellPlayStateType.WordPin;
                    isSetState = true;
                }
            }
            return isSetState;
        }

        /// <summary>
        /// 提示算法步骤一：从头部找位置不正确的字符拿取
        /// </summary>
        /// <returns></returns>
        bool TryHintFromFirst()
        {
            // Walks the answer from its first letter and fixes the first player-filled cell
            // holding a wrong letter that can be fixed, taking the right letter from a free key or
            // else from a later unpinned cell. Pinned and empty cells are skipped.
            bool isSetState = false;
            WordCellData tempWordCellData;

            tempWordCellData = null;
            for (int i = 0, max = answer.Length; i < max; i++)//从头部遍历
            {
                tempWordCellData = GetCellFormIndex(i);

                if (tempWordCellData != null && tempWordCellData.PlayState == CellPlayStateType.WordPlayFull)//发现一个错误
                {
                    string key = answer[i].ToString();
                    //拿到这个 key
                    if(tempWordCellData.Word != key)
                    {
                        // Way 1: a Normal key with the right letter exists; the cell's old key is
                        // freed before the new one is pinned.
                        KeyboardData keyboardData =  keyboardArray.Find(x=>x.State == KeyboardStateType.Normal && x.Word == key);//从键盘中1查找
                        if(keyboardData != null)//Way 1 : 键盘查找成功
                        {
                            KeyboardData targetKeyboardData = keyboardArray.Find(x => x.Id == tempWordCellData.CharFormKeyboardId);//清除之前解锁
                            if (targetKeyboardData != null)
                            {
                                targetKeyboardData.State = KeyboardStateType.Normal;
                            }

                            keyboardData.State = KeyboardStateType.PinCell;
                            tempWordCellData.CharFormKeyboardId = keyboardData.Id;
                            tempWordCellData.Word = key;
                            tempWordCellData.PlayState = CellPlayStateType.WordPin;

                            // After a fix, every player letter after this cell is removed and its
                            // key freed, so the player refills the rest of the word.
                            CleanLastWords(tempWordCellData.Id);
                            isSetState = true;
                            break;
                        }
                        else
                        {
                            // Way 2: no free key, so look for the right letter in a later unpinned
                            // cell; empty cells never match because their Word is empty while key
                            // holds one character.
                            WordCellData next = null;
                            for (int j = i + 1; j < max; j++)//寻找 这个值之前的key
                            {
                                next = GetCellFormIndex(j);
                                if (next != null && next.PlayState != CellPlayStateType.WordPin && next.Word == key)
                                {
                                    //Way 2 : 格子查找成功
                                    KeyboardData targetKeyboardData = keyboardArray.Find(x => x.Id == tempWordCellData.CharFormKeyboardId);//清除之前解锁
                                    if (targetKeyboardData != null)
                                    {
                                        targetKeyboardData.State = KeyboardStateType.Normal;
                                    }

                                    // The right letter and its key move into this cell and the key
                                    // becomes PinCell; the later cell is emptied and unlinked, so
                                    // that key now belongs only to the pinned cell.
                                    tempWordCellData.Word = next.Word;
                                    tempWordCellData.CharFormKeyboardId = next.CharFormKeyboardId;
                                    tempWordCellData.PlayState = CellPlayStateType.WordPin;

                                    //Pin取消
                                    targetKeyboardData = keyboardArray.Find(x => x.Id == next.CharFormKeyboardId);
                                    if (targetKeyboardData != null)
                                    {
                                        targetKeyboardData.State = KeyboardStateType.PinCell;
                                    }
                                    next.Word = string.Empty;
                                    next.CharFormKeyboardId = -1;
                                    next.PlayState = CellPlayStateType.WordPlayEmpty;

                                    CleanLastWords(tempWordCellData.Id);
                                    isSetState = true;
                                    break;
                                }
                            }
                            // Leaves the outer loop after a Way 2 move; when neither way works for
                            // this cell, the loop goes on to the next wrong cell.
                            if (isSetState)
                            {
                                break;
                            }
                        }
                    }

                }

                tempWordCellData = null;
            }
            return isSetState;
        }

        /// <summary>
        /// 提示算法步骤一：从为空的位置找错误的字符拿取
        /// </summary>
        /// <returns></returns>
        bool TryHintFormErrorCharCell()
        {
            // Same search and key swap as Way 1 of TryHintFromFirst, but later player letters are
            // kept rather than cleared, and the answer index and letter are written to the Unity
            // log.
            bool isSetState = false;
            WordCellData tempWordCellData;

            tempWordCellData = null;

            for (int i = 0, max = answer.Length; i < max; i++)
            {
                tempWordCellData = GetCellFormIndex(i);

                if (tempWordCellData != null && tempWordCellData.PlayState == CellPlayStateType.WordPlayFull)//发现一个错误
                {
                    string key = answer[i].ToString();

                    if (tempWordCellData.Word != key)//Way2 提取错的数据
                    {
                        KeyboardData keyboardData = keyboardArray.Find(x => x.State == KeyboardStateType.Normal && x.Word == key);
                        if (keyboardData != null)//Way 2 : 键盘查找成功
                        {
                            KeyboardData targetKeyboardData = keyboardArray.Find(x => x.Id == tempWordCellData.CharFormKeyboardId);//清除之前解锁
                            if (targetKeyboardData != null)
                            {
                                targetKeyboardData.State = KeyboardStateType.Normal;
                            }

                            keyboardData.State = KeyboardStateType.PinCell;
                            tempWordCellData.CharFormKeyboardId = keyboardData.Id;
                            tempWordCellData.Word = key;
                            tempWordCellData.PlayState = CellPlayStateType.WordPin;

                            Debug.Log(i + key);

                            isSetState = true;
                            break;
                        }
                    }
                }

                tempWordCellData = null;
            }

            return isSetState;
        }

        /// <summary>
        /// 提示算法步骤一：从为错误的位置拿取
        /// </summary>
        /// <returns></returns>
        bool TryHintFormErrorPos()
        {
            // Same move as Way 2 of TryHintFromFirst: the right letter is taken from a later
            // unpinned cell into a wrong cell, without clearing the letters after it.
            bool isSetState = false;
            WordCellData tempWordCellData ;

            tempWordCellData = null;

            for (int i = 0, max = answer.Length; i < max; i++)
            {
                tempWordCellData = GetCellFormIndex(i);

                if (tempWordCellData != null && tempWordCellData.PlayState == CellPlayStateType.WordPlayFull)//发现一个错误
                {
                    string key = answer[i].ToString();

                    if (tempWordCellData.Word != key)//Way3 提取错的位置的信息
                    {
                        //在整体中找到当前位置的key

                        WordCellData next = null;
                        for (int j = i + 1; j < max; j++)
                        {
                            next = GetCellFormIndex(j);
                            if (next!=null && next.PlayState != CellPlayStateType.WordPin && next.Word == key)
                            {
                                //Way 3 : 格子查找成功

                                KeyboardData targetKeyboardData = keyboardArray.Find(x => x.Id == tempWordCellData.CharFormKeyboardId);//清除之前解锁
                                if (targetKeyboardData != null)
                                {
                                    targetKeyboardData.State = KeyboardStateType.Normal;
                                }

                                tempWordCellData.Word = next.Word;
                                tempWordCellData.CharFormKeyboardId = next.CharFormKeyboardId;
                                tempWordCellData.PlayState = CellPlayStateType.WordPin;

                                //Pin取消
                                targetKeyboardData = keyboardArray.Find(x => x.Id == next.CharFormKeyboardId);
                                if (targetKeyboardData != null)
                                {
                                    targetKeyboardData.State = KeyboardStateType.PinCell;
                                }
                                next.Word = string.Empty;
                                next.CharFormKeyboardId = -1;
                                next.PlayState = CellPlayStateType.WordPlayEmpty;

                                isSetState = true;
                                break;
                            }
                        }
                        if (isSetState)
                        {
                            break;
                        }

                    }
                }

                tempWordCellData = null;
            }
            return isSetState;
        }

        /// <summary>
        /// 干扰算法一 : 把两个可能的字母进行处理
        /// </summary>
        /// <returns></returns>
        public bool HintDiscard()
        {
            // Retires one key the answer does not need. Keys are sorted into buckets by state,
            // discarded ones left out; nothing happens and false is returned unless more keys
            // remain than the answer has letters.
            bool result = false;

            List<KeyboardData> choosed = new List<KeyboardData>();
            List<KeyboardData> normal = new List<KeyboardData>();
            List<KeyboardData> pinned = new List<KeyboardData>();

            for(int i = 0 ,max = keyboardArray.Count; i < max; i++)
            {
                KeyboardData keyboardData = keyboardArray[i];
                if(keyboardData != null )
                {
                    switch (keyboardData.State)
                    {
                        case KeyboardStateType.Normal:
                            normal.Add(keyboardData);
                            break;
                        case KeyboardStateType.Choose:
                            choosed.Add(keyboardData);
                            break;
                        case KeyboardStateType.PinCell:
                            pinned.Add(keyboardData);
                            break;
                        case KeyboardStateType.Discard:
                            break;
                    }
                }
            }

            if(pinned.Count + choosed.Count + normal.Count > answer.Length)
            {
                // Each answer letter claims one key, pinned first, then chosen, then normal, and
                // that key leaves its bucket; what is left is surplus. Example: answer CAT with
                // Normal keys C, A, T, X, Y leaves normal holding X and Y.
                for (int i = 0, max = answer.Length; i < max; i++)
                {
                    char ch = answer[i];
                    string key = ch.ToString();

                    KeyboardData keyboardData = pinned.Find(x=>x.Word == key);
                    if (keyboardData != null)
                    {
                        pinned.Remove(keyboardData);
                        continue;
                    }

                    keyboardData = choosed.Find(x => x.Word == key);
                    if (keyboardData != null)
                    {
                        choosed.Remove(keyboardData);
                        continue;
                    }

                    keyboardData = normal.Find(x => x.Word == key);
                    if (keyboardData != null)
                    {
                        normal.Remove(keyboardData);
                        continue;
                    }
                }

                // A surplus Normal key is preferred; otherwise a surplus chosen key is discarded
                // and the cell using it is emptied.
                if(normal.Count > 0)//去掉一个正常字母
                {
                    // The first element of the list Tool_Compute.RandomArray returns is the key
                    // retired.
                    normal = Tool_Compute.RandomArray<KeyboardData>(normal);
                    normal[0].State = KeyboardStateType.Discard;
                    result = true;
                }
                else
                {
                    //取消掉一个输入字母
                    choosed = Tool_Compute.RandomArray<KeyboardData>(choosed);
                    choosed[0].State = KeyboardStateType.Discard;

                    // The cell is found through its link to the discarded key, and the link is
                    // reset to -1 along with its letter.
                    WordCellData cellData =  wordCellArray.Find(x => x.CharFormKeyboardId == choosed[0].Id);

                    cellData.Word = string.Empty;
                    cellData.PlayState = CellPlayStateType.WordPlayEmpty;
                    cellData.CharFormKeyboardId = -1;

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Like HintDiscard but retires every surplus Normal and chosen key at once, emptying each
        /// cell that used a retired chosen key. Surplus pinned keys are kept. Returns true if at
        /// least one key was retired.
        /// </summary>
        public bool HintDiscardLetter()
        {
            bool result = false;

            List<KeyboardData> choosed = new List<KeyboardData>();
            List<KeyboardData> normal = new List<KeyboardData>();
            List<KeyboardData> pinned = new List<KeyboardData>();

            for (int i = 0, max = keyboardArray.Count; i < max; i++)
            {
                KeyboardData keyboardData = keyboardArray[i];
                if (keyboardData != null)
                {
                    switch (keyboardData.State)
                    {
                        case KeyboardStateType.Normal:
                            normal.Add(keyboardData);
                            break;
                        case KeyboardStateType.Choose:
                            choosed.Add(keyboardData);
                            break;
                        case KeyboardStateType.PinCell:
                            pinned.Add(keyboardData);
                            break;
                        case KeyboardStateType.Discard:
                            break;
                    }
                }
            }

            if (pinned.Count + choosed.Count + normal.Count > answer.Length)
            {
                for (int i = 0, max = answer.Length; i < max; i++)
                {
                    char ch = answer[i];
                    string key = ch.ToString();

                    KeyboardData keyboardData = pinned.Find(x => x.Word == key);
                    if (keyboardData != null)
                    {
                        pinned.Remove(keyboardData);
                        continue;
                    }

                    keyboardData = choosed.Find(x => x.Word == key);
                    if (keyboardData != null)
                    {
                        choosed.Remove(keyboardData);
                        continue;
                    }

                    keyboardData = normal.Find(x => x.Word == key);
                    if (keyboardData != null)
                    {
                        normal.Remove(keyboardData);
                        continue;
                    }
                }

                for (int i = 0, max = normal.Count; i < max; i++)
                {
                    normal[i].State = KeyboardStateType.Discard;
                    result = true;
                }

                for(int i = 0, max = choosed.Count; i < max; i++)
                {
                    choosed[i].State = KeyboardStateType.Discard;

                    WordCellData cellData = wordCellArray.Find(x => x.CharFormKeyboardId == choosed[i].Id);

                    cellData.Word = string.Empty;
                    cellData.PlayState = CellPlayStateType.WordPlayEmpty;
                    cellData.CharFormKeyboardId = -1;

                    result = true;
                }

            }
            return result;
        }


        /// <summary>
        /// 清理用户输入
        /// </summary>
        public void CleanInput()//clear用户输入  方法3 不清除pin 的内容，主动清掉用户输入
        {
            //清除键盘
            for (int i = 0, max = wordCellArray.Count; i < max; i++)
            {
                // Clears only player letters: WordPin cells keep their letters, PinCell keys stay
                // locked and Discard keys stay out of play. Chosen keys are reset by state below,
                // not through each cell's link.
                WordCellData wordCellData = wordCellArray[i];
                if (wordCellData != null && wordCellData.PlayState == CellPlayStateType.WordPlayFull)
                {
                    wordCellData.Word = string.Empty;
                    wordCellData.PlayState = CellPlayStateType.WordPlayEmpty;
                    wordCellData.CharFormKeyboardId = -1;
                }
            }

            //清除状态
            for (int i = 0, max = keyboardArray.Count; i < max; i++)
            {
                KeyboardData keyboardData = keyboardArray[i];
                if (keyboardData != null && keyboardData.State == KeyboardStateType.Choose)
                {
                    keyboardData.State = KeyboardStateType.Normal;
                }
            }
        }


        /// <summary>
        /// 清理某个cardId后方数据
        /// </summary>
        /// <param name="cardId"></param>
        public void CleanLastWords(int cardId)
        {
            // Clears the player letters after the cell with this Id in answer order and frees
            // their keys. Pinned cells after it are kept, and the cell itself is untouched.
            List<int> cleanKeyboardId = new List<int>();

            // Starting from the cell's answer index means the loop below walks the rest of the
            // word in reading order whatever the direction.
            int index = GetIndexFormCell(wordCellArray.Find(x => x.Id == cardId));

            //清除键盘
            for (int i = index + 1 , max = wordCellArray.Count; i < max; i++)
            {
                WordCellData wordCellData = GetCellFormIndex(i);

                if (wordCellData != null && wordCellData.PlayState == CellPlayStateType.WordPlayFull)
                {
                    wordCellData.Word = string.Empty;
                    wordCellData.PlayState = CellPlayStateType.WordPlayEmpty;

                    // Key Ids are collected here and reset in a second pass over the keys.
                    cleanKeyboardId.Add(wordCellData.CharFormKeyboardId);
                    wordCellData.CharFormKeyboardId = -1;
                }
            }

            //清除状态
            for (int i = 0, max = keyboardArray.Count; i < max; i++)
            {
                KeyboardData keyboardData = keyboardArray[i];
                if (keyboardData != null && cleanKeyboardId.Contains( keyboardData.Id))
                {
                    keyboardData.State = KeyboardStateType.Normal;
                }
            }
        }
        #endregion

        #region 辅助功能
        public void ShuffleKeyboard()
        {
            // Only the key order changes; Ids are untouched, so each cell's CharFormKeyboardId
            // still points at the same key, while GetAnswerKeyboardArray and the hints, which take
            // the first match, may pick a different key of a repeated letter.
            keyboardArray = Tool_Compute.RandomArray<KeyboardData>(keyboardArray);
        }
        #endregion

        #region 存储
        /// <summary>
        /// 保存游戏进度
        /// </summary>
        /// <returns></returns>
        public string GetSaveData()
        {
            // Needs Init or SetSaveData to have run, since tempLevelData.Direction is read. The
            // lists go into the save object as they are and are serialized at once.
            SaveData saveData = new SaveData();
            saveData.Answer = this.answer;
            saveData.Direction = this.tempLevelData.Direction;
            saveData.WordCellArray = this.wordCellArray;
            saveData.KeyboardArray = this.keyboardArray;
            if(pinCell != null)
            {
                saveData.PinId = this.pinCell.Id;
            }

            // TypeNameHandling.None writes no type names, so the JSON holds only the plain fields
            // of SaveData and its lists.
            return JsonConvert.SerializeObject(saveData, tempJsonSerializerSettings);
        }

        /// <summary>
        /// 读取游戏进度
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SetSaveData(string data)
        {
            // Replaces the whole state from a string made by GetSaveData. Returns false when the
            // text parses to null or anything inside the try throws; the exception is swallowed.
            bool result = false;
            try
            {
                SaveData temp = JsonConvert.DeserializeObject<SaveData>(data,tempJsonSerializerSettings);
                if(temp != null)
                {
                    // A fresh LevelData holding only direction and answer covers all that the
                    // mapping and save methods read later; keys are not rebuilt from it.
                    tempLevelData = new LevelData();

                    answer = temp.Answer;
                    wordCellArray = temp.WordCellArray;
                    keyboardArray = temp.KeyboardArray;
                    tempLevelData.Direction = temp.Direction;
                    tempLevelData.Answer = answer;
                    //恢复焦点
                    pinCell = wordCellArray.Find(x => x.Id == temp.PinId);

                    result = true;
                }
            }
            catch
            {

            }

            return result;
        }
        #endregion

        #region 内部计算
        /// <summary>
        /// 获取可用的WordCell 
        /// </summary>
        /// <returns></returns>
        WordCellData GetUnUsedCell()
        {
            // Returns the first WordPlayEmpty cell in answer order, or null. Filled and pinned
            // cells are passed over, so a pinned cell in the middle does not stop the search.
            WordCellData unUsedCell = null;
            for (int i = 0, max = wordCellArray.Count; i < max; i++)
            {
                WordCellData cellData = GetCellFormIndex(i);
                if (cellData != null && cellData.PlayState == CellPlayStateType.WordPlayEmpty)
                {
                    unUsedCell = cellData;
                    break;
                }
            }
            return unUsedCell;
        }

        /// <summary>
        /// 从指定index 获取cell 
        /// </summary>
        /// <param name="targetIndex"></param>
        /// <returns></returns>
        WordCellData GetCellFormIndex(int targetIndex)
        {
            // Returns null when the mapped position is past the end, which happens for ToBottom
            // and ToRight indexes beyond the last cell; callers pass answer indexes from 0 to the
            // length minus one.
            int index = GetIndexFromTargetIndex(targetIndex);

            WordCellData cellData = null;
            if (index < wordCellArray.Count)
            {
                cellData = wordCellArray[index];
            }
            return cellData;
        }

        /// <summary>
        /// 从 cell 获取 index 
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        int GetIndexFormCell(WordCellData target)
        {
            // IndexOf gives the list position, and the same mapping turns it back into an answer
            // index, since maxIndex minus (maxIndex minus t) is t.
            int index = wordCellArray.IndexOf(target);

            return GetIndexFromTargetIndex(index);
        }

        /// <summary>
        /// 从指定index获取真正的 index
        /// </summary>
        /// <param name="targetIndex"></param>
        /// <returns></returns>
        int GetIndexFromTargetIndex(int targetIndex)
        {
            // For ToTop and ToLeft the answer runs backwards through the list: with 4 cells,
            // answer index 0 is position 3 and index 3 is position 0. ToBottom and ToRight keep
            // the index as is. The cell count, not the answer length, sets maxIndex.
            int index = 0;
            int maxIndex = wordCellArray.Count - 1;
            switch (tempLevelData.Direction)
            {
                case WordDirection.ToTop:
                    index = maxIndex - targetIndex;
                    break;
                case WordDirection.ToBottom:
                    index = targetIndex;
                    break;
                case WordDirection.ToLeft:
                    index = maxIndex - targetIndex;
                    break;
                case WordDirection.ToRight:
                    index = targetIndex;
                    break;
            }

            return index;
        }

        /// <summary>
        /// 从 wordCellArray 获取文字
        /// </summary>
        /// <returns></returns>
        string GetWordFromCellArray()
        {
            // Picks the read direction by the same rule as GetIndexFromTargetIndex, so the string
            // comes out in answer order.
            string result = string.Empty;

            switch (tempLevelData.Direction)
            {
                case WordDirection.ToTop:

                    result = GetWordFromCellArrayReverse();

                    break;
                case WordDirection.ToBottom:

                    result = GetWordFromCellArrayNormal();

                    break;
                case WordDirection.ToLeft:

                    result = GetWordFromCellArrayReverse();

                    break;
                case WordDirection.ToRight:

                    result = GetWordFromCellArrayNormal();

                    break;
            }

            return result;
        }
        /// <summary>
        /// 从 wordCellArray 获取文字 (顺序排列)
        /// </summary>
        /// <returns></returns>
        string GetWordFromCellArrayNormal()
        {
            StringBuilder result = new StringBuilder();

            for (int i = 0, max = wordCellArray.Count; i < max; i++)
            {
                WordCellData cellData = wordCellArray[i];
                if (cellData != null && cellData.PlayState != CellPlayStateType.WordPlayEmpty)
                {
                    result.Append(cellData.Word);
                }
                else
                {
                    // Stops at the first empty cell, so only the filled prefix is returned.
                    // Example: ToRight cells C, A, empty, T give CA.
                    break;
                }
            }
            return result.ToString();
        }
        /// <summary>
        /// 从 wordCellArray 获取文字 (倒置排列)
        /// </summary>
        /// <returns></returns>
        string GetWordFromCellArrayReverse()
        {
            // Reads from the last element back, which is answer order for ToTop and ToLeft.
            StringBuilder result = new StringBuilder();

            for (int i = wordCellArray.Count - 1; i >= 0; i--)
            {
                WordCellData cellData = wordCellArray[i];
                if (cellData != null && cellData.PlayState != CellPlayStateType.WordPlayEmpty)
                {
                    result.Append(cellData.Word);
                }
                else
                {
                    break;
                }
            }
            return result.ToString();
        }
        #endregion
    }
}
