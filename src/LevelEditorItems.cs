/*
 * Editor node on a UI element. It exposes the element's anchored position, size and Z rotation,
 * keeps a text label in step with its order string, and switches between its starting color and a
 * half-transparent red for selection. A static selectedItem is shared by all nodes. Each frame,
 * while isDraged is set, the node follows the mouse.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 编辑器节点基础类，物体点击后的操作和数据
/// </summary>
public class LevelEditorItems : MonoBehaviour
{
    //选择颜色
    Color COLOR_SELECT = new Color(1f, 0f,0f,0.5f);

    /// <summary>
    /// Static, so one selection is shared across every node.
    /// </summary>
    public static LevelEditorItems selectedItem = null;

    
    public Text label;

    //固定的物体序列
    public string m_order
    {
        get { return _order; }
        set {
            _order = value;
            if(label)
            {
                label.text = _order;
            }
        }
    }
    public string _order;

    //获取自身UI位置，大小，旋转相关属性    
    public Vector2 position
    {
        get
        {
            return m_RectTransf.anchoredPosition;
        }
        set
        {
            m_RectTransf.anchoredPosition = value;
        }
    }

    public Vector2 size
    {
        get
        {
            return m_RectTransf.sizeDelta;
        }
        set
        {
            m_RectTransf.sizeDelta = value;
        }
    }

    public float angleZ
    {
        get
        {
            return transform.eulerAngles.z;
        }
        set
        {
            // Setting replaces the whole rotation, so any X or Y rotation is cleared.
            transform.rotation = Quaternion.Euler(0, 0, value);
        }
    }

    //缓存自身UI组件
    private RectTransform _RectTransf;
    private RectTransform m_RectTransf
    {
        get
        {
            if (null == _RectTransf)
            {
                _RectTransf = GetComponent<RectTransform>();

            }

            return _RectTransf;
        }
    }
    private Image image;
    


    void Awake()
    {
        image = GetComponent<Image>();
        // The starting Image color is captured here so that OnSelect_Out can restore it. This
        // needs an Image component on the same object.
        COLOR_NORMAL = image.color;
    }
    
    void Update()
    {        
        UpdateDrag();
        UpdateSelected();

        
    }

    //设置正常状态
    Color COLOR_NORMAL;
    public void OnSelect_Out()
    {
        image.color = COLOR_NORMAL;
    }

    //设置选中状态
    public void OnSelect_In()
    {
        image.color = COLOR_SELECT;
    }

    //更新选中
    private void UpdateSelected()
    {
        if (null == selectedItem)
        {
            return;
        }

        if (selectedItem != this)
        {
            return;
        }

        
    }

    //拖动更新
    public bool isDraged = false;
    void UpdateDrag()
    {
        if (!isDraged)
            return;

        //鼠标位置转成世界位置，设置到物体上
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
