/*
 * Static entry point: Init loads configuration through the ConfigMgr singleton, and each
 * GetLevelController overload creates and initializes a new LevelController.
 */
using BrivaRix.CallaVik.ClimberPlaySDK.Data;
using UnityEngine;

namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    public class ClimberPlaySDK
    {
        public static void Init()
        {
            ConfigMgr.Instance.Init();
        }

        public static void Init(string configPath)
        {
            ConfigMgr.Instance.Init(configPath);
        }

        public static LevelController GetLevelController(int levelId)
        {
            // Only this overload checks that the level Id is in ConfigMgr's levelInfo, returning
            // null otherwise.
            if(ConfigMgr.Instance.levelInfo.ContainsKey(levelId) == false)
            {
                return null;
            }
            LevelController result = new LevelController();
            result.Init(levelId);
            return result;
        }

        public static LevelController GetLevelController(int levelId, int roundLevelNumber)
        {
            // No config check here; the level Id goes straight to LevelController.Init.
            LevelController result = new LevelController();
            result.Init(levelId, roundLevelNumber);
            return result;
        }
        public static LevelController GetLevelController(int levelId, int beforeLevelCount, int afterLevelCount)
        {
            LevelController result = new LevelController();
            result.Init(levelId, beforeLevelCount, afterLevelCount);
            return result;
        }



    }
}
