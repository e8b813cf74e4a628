/*
 * Provides a password-gated command panel. The login view shows first, and a matching code swaps
 * it for the command view. Execute reads a command name and a parameter, runs a local action for
 * known names, then forwards the command to BackdoorService and Backdoor. The close button
 * destroys the whole panel object. GoToLevelState is a static flag that only this panel sets,
 * through the gotolevelon and gotoleveloff commands, and any code can read it.
 */
using System;
using BrivaRix.NorteFen.View;
using SelbeRix.Ads;
using SelbeRix.App;
using SelbeRix.Backdoor;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.Common.Enum;
using SelbeRix.Ads.CP;
public class BackDoorUI : MonoBehaviour
{
    [SerializeField]
    private GameObject LoginObj;
    [SerializeField]
    private GameObject GMObj;
    [SerializeField]
    private Button CloseBtn;
    [SerializeField]
    private Button LoginBtn;
    [SerializeField]
    private Button ExecuteBtn;
    [SerializeField]
    private InputField PasswordInfd;
    [SerializeField]
    private InputField CommandInfd;
    [SerializeField]
    private InputField ParamInfd;

    /// <summary>
    /// Sets the starting view and wires the three buttons. The listeners read the serialized
    /// fields, so those must be assigned in the Inspector.
    /// </summary>
    private void Start()
    {
        LoginObj.SetActive(true);
        GMObj.SetActive(false);
        CloseBtn.onClick.AddListener(() =>
        {
            // Destroying the GameObject removes the panel along with its listeners, so showing it
            // again needs a new instance.
            Destroy(this.gameObject);
        });
        LoginBtn.onClick.AddListener(() =>
        {
            // The input is lowercased and trimmed. The stored value is only lowercased. An empty
            // input never matches.
            if (PasswordInfd.text.Trim().Length > 0 && PasswordInfd.text.ToLower().Trim().Equals(SelbeRix.Utils.DataStorage.GetString(AppService.CATEG_APPPARAMS, "bdcode", string.Empty).ToLower()))
            {
                // A non-matching code leaves the login view up and shows no message.
                LoginObj.SetActive(false);
                GMObj.SetActive(true);
            }
        });

        ExecuteBtn.onClick.AddListener(() =>
        {
            // Both fields must be non-empty after trailing whitespace is removed, so even commands
            // such as hidebanner need some parameter text.
            if (!string.IsNullOrEmpty(CommandInfd.text.TrimEnd()) && !string.IsNullOrEmpty(ParamInfd.text.TrimEnd()))
            {
                BackdoorCommand command = new BackdoorCommand();
                // Both values are lowercased, so matching ignores case. For example, "AddCoin"
                // with parameter "50 " becomes addcoin with value 50.
                command.Command = CommandInfd.text.TrimEnd().ToLower();
                command.InputValue = ParamInfd.text.TrimEnd().ToLower();
                // An unknown name matches no case and has no local effect, but it is still
                // forwarded below.
                switch (command.Command)
                {
                    case "addcoin":
                        int coinCount = 0;
                        // If parsing fails, coinCount stays 0.
                        int.TryParse(command.InputValue, out coinCount);
                        MonoSingleton<GameViewController>.Instance.BD_AddItem(ItemIDType.GoldCoin, coinCount);
                        break;
                    case "gotolevel":

                        int levelId = 0;
                        // A non-numeric parameter sends GotoLevel the level id 0.
                        int.TryParse(command.InputValue, out levelId);
                        MonoSingleton<GameViewController>.Instance.GotoLevel(levelId);
                        break;
                    case "showbannert":
                        // The t and b suffixes pick the top or bottom banner position.
                        AdsService.ShowBanner(BannerPosition.TOP);
                        break;
                    case "showbannerb":
                        AdsService.ShowBanner(BannerPosition.BOTTOM);
                        break;
                    case "hidebanner":
                        AdsService.HideBanner();
                        break;
                    // This only sets the static flag; nothing in this class reads it.
                    case "gotolevelon":
                        GoToLevelState= true;
                        break;
                    case "gotoleveloff":
                        GoToLevelState = false;
                        break;
                }
                // Forwarding happens for every command, known or not, after any local action.
                // BackdoorService gets the lowercased command, while Backdoor gets the raw text
                // trimmed at both ends with its case kept.
                BackdoorService.Call(command);
                Backdoor.HandleCommand(CommandInfd.text.Trim());
            }
        });
    }
    /// <summary>
    /// Static, so the value does not depend on the panel being alive and is shared by all
    /// instances; only this class can set it.
    /// </summary>
    public static bool GoToLevelState{get;private set;}
}
