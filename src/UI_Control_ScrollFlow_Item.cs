/*
 * One item of a scroll flow: SetModel greys and locks its image by pot state, and Drag moves and
 * scales it from a position value accumulated on the item, using curves from the parent given to
 * Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Control_ScrollFlow_Item : UIViewController
{
	private UI_Control_ScrollFlow parent;				//父类对象
	[HideInInspector]
	public RectTransform rect;
	public Image img;
	public Transform imgLock;
	public float v = 0;				//滚动值
	private Vector3 p, s;		//该格子的坐标与缩放
	public float sv;			//该格子的缩放比例
	private Color color;		//该格子的透明度

	public Image img_equip;
    public PotModel model;
    //1、已经购买 2、可以看视频解锁 3、进度解锁 4、章节解锁
    public Transform chapterImgTf;//如果是章节解锁要显示
    public void SetModel(PotModel _model)
    {
        model = _model;
        // States ordered at or below Mission in the enum get the lock icon and grey material; the
        // chapter image appears only for Lock.
        imgLock.gameObject.SetActive(model.state<=EPotState.Mission);
        chapterImgTf.gameObject.SetActive(model.state==EPotState.Lock);
        if (model.state<=EPotState.Mission)
        {
            img.material = MonoSingleton<ResMgr>.Instance.greyMaterial;
        }
        else
        {
            img.material = null;
        }
    }

    /// <summary>
    /// Must run before Drag, which reads rect and parent.
    /// </summary>
    public void Init(UI_Control_ScrollFlow _parent)
	{

        rect = GetComponent<RectTransform>();
        parent = _parent;
    }

    //拖动处理
    public void Drag(float value)
    {
        v += value;   //统计该格子移动距离
        //判断移动距离坐标，设置格子所在位置坐标
        p = rect.localPosition;
        p.x = parent.GetPosition(v);
        rect.localPosition = p;
        //计算缩放比列，也就是格子缩放大小变化，速度快慢控制
        sv = parent.GetScale(v);
        s.x = sv;
        s.y = sv;
        s.z = 1;
        rect.localScale = s;  
    }

    public void SetSprite(string spriteName)
    {
        img.sprite = MonoSingleton<SpriteFactory>.Instance.GetSpriteByName(spriteName);
    }
}
