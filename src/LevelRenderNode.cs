/*
 * Displays one level node of the level select page. Reset returns the node to a blank state with
 * no listeners, and UpdateLevelData binds a level ID and loads its cover and title. The other
 * methods switch the lock greying, state badge, character or teacher icon, unlock text and gift
 * icon. ChooseLevel_PageItemRender drives these calls and finds nodes by BindDataID.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelRenderNode : MonoBehaviour
{
    public string BindDataID { get; private set; }

    /// <summary>
    /// 关卡按钮
    /// </summary>
    public UIButton button;

    /// <summary>
    /// 关卡姓名
    /// </summary>
    public Text _LvText;

    /// <summary>
    /// 关卡封面图
    /// </summary>
    public Image image;

    /// <summary>
    /// 关卡通关角色图
    /// </summary>
    public Image _CharIcon;

    /// <summary>
    /// 角色图 转 老师
    /// </summary>
    public DisplayChildSwitchTool _IconDiff;

    /// <summary>
    /// 切换节点
    /// </summary>
    public DisplayChildSwitchTool _SwitchBonus;

    /// <summary>
    /// 解锁关卡文字提示
    /// </summary>
    public Text textInfo;

    /// <summary>
    /// 当前关卡状态
    /// </summary>
    public Transform lvState;

    /// <summary>
    /// 待破解节点
    /// </summary>
    public Transform handTip;

    /// <summary>
    /// (共享ip)显示礼包图标
    /// </summary>
    public Transform _GiftIcon;

    /// <summary>
    /// 重置，打开新页面一行还没刷数据时显示
    /// </summary>
    public void Reset()
    {
        // Removing all listeners here is what lets the page bind a fresh click action on every
        // render.
        button.onClick.RemoveAllListeners();
        button.enabled = true;
        // A clear color hides the cover until UpdateLevelData sets it back to white.
        image.color = Color.clear;
        image.material = null;
        ToggleCharacterNodeVisible(false);
        ToggleTextVisible(false);
        ToggleGift(false);

        textInfo.text = "";
        _LvText.text = "";
        // An empty BindDataID keeps FindItem from matching a node that shows no level.
        BindDataID = "";
        this.SetLock(false);
        this.SetState(PerLevelIcon_State.NONE);
    }

    /// <summary>
    /// 更新关卡信息
    /// </summary>
    /// <param name="lvID"></param>
    public void UpdateLevelData(int lvID)
    {
        // Level 1003 is labelled "Lv:3" with its localized title on a second line, and its cover
        // sprite is loaded by name from the textures bundle.
        BindDataID = lvID.ToString();
        var configs = Singleton<LocalConfigsCtrl>.Instance._RiddleLevelConfigs.DataDic[lvID];
        this.image.color = Color.white;
        this.image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, string.Format("Level_Cover_{0}", lvID));
        //显示关卡配置表标题
        this._LvText.text = string.Format("Lv:{0}\n{1}", lvID - 1000, LanguageManager.Instance.GetText(configs.TitleID));
        this.image.transform.localPosition = Vector3.zero;
        // The cover is moved to its parent's origin and then sized to its sprite.
        this.image.SetNativeSize();
    }

    public void SetLock(bool isLock)
    {
        if (isLock)
        {
            this.image.material = MaterialManager.Instance.GetMaterial(MaterialType.ImageGrey);
        }
        else
        {
            this.image.material = null;
        }

        // Locking hides the level label and sets the Locked state. Unlocking only restores the
        // material and the label, and leaves the state as it was.
        _LvText.gameObject.SetActive(!isLock);

        if (isLock)
        {
            this.SetState(PerLevelIcon_State.Locked);
        }
    }

    public void SetState(PerLevelIcon_State state)
    {
        // The state's enum value is the child index shown by the lvState switch.
        this.lvState.gameObject.GetComponent<DisplayChildSwitchTool>().Display((int)state);

        if (state == PerLevelIcon_State.PlayNotice)
        {
            // DOKill and the scale reset keep repeated PlayNotice calls from stacking pulses; the
            // hand tip then loops between scale 1 and 1.1 every 0.5 seconds.
            handTip.transform.DOKill();
            handTip.transform.localScale = Vector3.one;
            handTip.DOScale(Vector3.one * 1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// 切换 => 通关角色方块
    /// </summary>
    /// <param name="characterID"></param>
    public void ChangeCharacterIcon(string characterID)
    {
        // _IconDiff child 1 is the character frame and child 2 is the teacher frame.
        _IconDiff.Display(1);
        ToggleCharacterNodeVisible(true);

        if (null != _CharIcon)
        {
            this._CharIcon.sprite = Singleton<Character.CharacterCtrl>.Instance.LoadCharIconSprite(characterID);
        }
    }

    /// <summary>
    /// 切换 => 老师方块图
    /// </summary>
    /// <param name="teacherID"></param>
    public void ChangeTeacherIcon(string teacherID)
    {
        _IconDiff.Display(2);
        ToggleCharacterNodeVisible(true);

        if (null != _CharIcon)
        {
            this._CharIcon.sprite = Singleton<Teacher.TeacherCharacterCtrl>.Instance.GetHeadIcon(teacherID);
        }
    }

    /// <summary>
    /// _SwitchBonus child 0 shows nothing, child 1 the icon node and child 2 the text, so this
    /// method and ToggleTextVisible overwrite each other.
    /// </summary>
    private void ToggleCharacterNodeVisible(bool isVisible)
    {
        if (!isVisible)
        {
            _SwitchBonus.Display(0);
        }
        else
        {
            _SwitchBonus.Display(1);
        }
    }

    /// <summary>
    /// 切换 => 文本提示
    /// </summary>
    /// <param name="text"></param>
    public void ChangeText(string text)
    {
        this.textInfo.text = text;
    }

    /// <summary>
    /// Hiding the text shows child 0, which also hides any icon shown before.
    /// </summary>
    public void ToggleTextVisible(bool isVisible)
    {
        if (!isVisible)
        {
            _SwitchBonus.Display(0);
        }
        else
        {
            _SwitchBonus.Display(2);
        }
    }

    public void ToggleGift(bool visible)
    {
        _GiftIcon.gameObject.SetActive(visible);
    }
}
