/*
 * Renders one map node for a level, chapter or pack. Each Init method derives the displayed number
 * from SubjectId by a modulo, records the degree type, and sets the node's look by comparing the
 * node's full SubjectId with the current one. Start wires a single click handler that reads
 * degreeType when the node is tapped, so Init can run before or after Start. SetButtonComingSoon
 * turns the node into the next, not-yet-available stage once the game reports clearance.
 */
using BrivaRix.NorteFen.View;
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Ads.CP;

public class PackItem : MonoBehaviour
{
    [SerializeField]
    Button HasPassedBtn;

    [SerializeField]
    Text LevelNumText;
    /// <summary>
    /// Id is the SubjectId after the modulo; level taps pass it to PlayGame.
    /// </summary>
    [HideInInspector]
    public int Id;
    /// <summary>
    /// Set by each Init method and read by the click handler at tap time.
    /// </summary>
    LevelDataDegreeType degreeType;

    private void Start()
    {
        if (HasPassedBtn == null)
        {
            return;
        }
        else
        {
            HasPassedBtn.onClick.AddListener(() =>
             {
                 MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                 // Only Level items start a game; Pack and Chapter taps just play the click.
                 switch (degreeType)
                 {
                     case LevelDataDegreeType.Pack:
                         break;
                     case LevelDataDegreeType.Chapter:
                         break;
                     case LevelDataDegreeType.Level:
                         GameViewController.Instance.PlayGame(this.Id);
                         break;
                     default:
                         break;
                 }
             });
        }
    }

    /// <summary>
    /// 根据level数据设置packitem信息
    /// </summary>
    public void InitPackItemByLevel(LevelData currendLevel,LevelData levelData)
    {
        // For example, SubjectId 300012 shows as 12. The locked and current checks below still
        // compare full SubjectIds.
        Id = levelData.SubjectId % 300000; 
        LevelNumText.text = Id.ToString();
        degreeType = levelData.Degree;
        //设置名字
        gameObject.name = "PackItem"+ Id.ToString();
        // A locked level only disables the Button component, so the node stays visible. Locked
        // chapters and packs hide the button object instead.
        if (levelData.SubjectId > currendLevel.SubjectId)
        {
            //未解锁的item
            HasPassedBtn.enabled = false;
        }
        else
        {
            HasPassedBtn.enabled = true;
            //可解锁的item
            if (levelData.SubjectId == currendLevel.SubjectId && MonoSingleton<GameViewController>.Instance.IsClearance()==false)
            {
                // The current level is highlighted and animated only while IsClearance is false.
                // After clearance it is drawn as passed.
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool("MapUI_CurrentStage");
                HasPassedBtn.GetComponent<Animator>().enabled = true;
            }
            else
            {
                //已经通关的item
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool("MapUI_PassedStage");
                HasPassedBtn.GetComponent<Animator>().enabled = false;
            }
            // The image is resized to each swapped sprite's native size.
            HasPassedBtn.GetComponent<Image>().SetNativeSize();
        }
    }



    /// <summary>
    /// 根据Chapter数据设置PackItem信息
    /// </summary>
    public void InitPackItemByChapter(Chapter currendChapter,Chapter chapterData)
    {
        // Chapters use modulo 200000; for example, 200007 shows as 7. The Animator is left
        // untouched here.
        Id = chapterData.ChapterInfo.SubjectId % 200000; 
        LevelNumText.text = Id.ToString();
        degreeType = chapterData.ChapterInfo.Degree;
        gameObject.name = "PackItem" + Id.ToString();
        //设置名字
        if (chapterData.ChapterInfo.SubjectId > currendChapter.ChapterInfo.SubjectId)
        {
            //未解锁的item
            HasPassedBtn.gameObject.SetActive(false);
        }
        else
        {
            HasPassedBtn.gameObject.SetActive(true);
            //可解锁的item
            if (chapterData.ChapterInfo.SubjectId == currendChapter.ChapterInfo.SubjectId)
            {
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool("MapUI_CurrentStage");
            }
            else
            {
                //已经通关的item
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool("MapUI_PassedStage");
            }
            HasPassedBtn.GetComponent<Image>().SetNativeSize();
        }
    }

    /// <summary>
    /// 根据packLevel数据设置packitem信息
    /// </summary>
    public void InitPackItemByPack(Pack currendPack,Pack packData)
    {
        // Packs use modulo 100000. Unlike levels, the current pack gets the current-stage sprite
        // whatever the clearance state.
        Id = packData.PackInfo.SubjectId % 100000; 
        LevelNumText.text = Id.ToString();
        degreeType = packData.PackInfo.Degree;
        gameObject.name = "PackItem" + Id.ToString();
        //设置名字
        if (packData.PackInfo.SubjectId > currendPack.PackInfo.SubjectId)
        {
            //未解锁的item
            HasPassedBtn.gameObject.SetActive(false);
        }
        else
        {
            HasPassedBtn.gameObject.SetActive(true);
            //可解锁的item
            if (packData.PackInfo.SubjectId == currendPack.PackInfo.SubjectId)
            {
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool("MapUI_CurrentStage");
            }
            else
            {
                //已经通关的item
                HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool("MapUI_PassedStage");
            }
            HasPassedBtn.GetComponent<Image>().SetNativeSize();
        }

      
     
    }


    /// <summary>
    /// 展示coming soon
    /// 自己本身显示变为需要显示的
    /// </summary>
    public void SetButtonComingSoon()
    {
        // The node is labelled with the total level count plus one, while Id and degreeType keep
        // their values. Each call adds another listener beside the one from Start, so a tap runs
        // both.
        if (GameViewController.Instance.IsClearance() == true)
        {
            //数据层面改变自身
            LevelNumText.text = (GameViewController.Instance.GetCountLevelNumber() + 1).ToString();
            gameObject.name = "PackItem" + (GameViewController.Instance.GetCountLevelNumber() + 1);
            HasPassedBtn.gameObject.SetActive(true);
            HasPassedBtn.enabled = true;
            HasPassedBtn.GetComponent<Image>().sprite = ResourceManager.TexturePool("MapUI_CurrentStage");
            HasPassedBtn.GetComponent<Animator>().enabled = true;
            HasPassedBtn.GetComponent<Image>().SetNativeSize();
            HasPassedBtn.onClick.AddListener(()=> {
                GameViewController.Instance.Show("ComingSoonUI");
            });
        }
        
    }























}
