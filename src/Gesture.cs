/*
 * Pans and zooms a UI map by touch: one finger drags the map's local position, and two fingers
 * pinch its local scale. After either change the position is clamped so the scaled map still
 * covers the viewing area measured in Start, widened vertically by half the GroupTop height.
 * isFinger gates all input and is switched back on at each enable.
 */
using UnityEngine;

public class Gesture : MonoBehaviour {
    public bool isFinger = true;
    Touch oldTouch1;  //上次触摸点1(手指1)
    Touch oldTouch2;  //上次触摸点2(手指2)
    Vector2 touchPos1;
    Vector2 touchPos2;

    bool isDragging;

    RectTransform map;
	public RectTransform GroupTop;

    public float maxScale;
    public float minScale;

    private float screenWidth;
    private float screenHeight;

    void Awake()
    {
        map = transform.GetComponent<RectTransform>();
    }

    void Start()
    {
        // The viewing area is taken from the MapView rect size, and both panning and zooming clamp
        // against it.
        screenWidth = Singletons<ViewManager>.Instance.GetView<MapView>().GetComponent<RectTransform>().sizeDelta.x;
        screenHeight = Singletons<ViewManager>.Instance.GetView<MapView>().GetComponent<RectTransform>().sizeDelta.y;
    }

    private void OnEnable()
    {
        isFinger = true;
    }

    void OnDisable()
    {
        isDragging = false;
    }

    void Update()
    {
        if (!isFinger)
            return;
        if (Input.touchCount <= 0)
        {
            return;
        }

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // The first moved frame only records a start point. isDragging is cleared on touch
                // end and on disable so that a new drag does not jump.
                if (!isDragging)
                {
                    touchPos1 = Input.mousePosition;
                    isDragging = true;
                    return;
                }

                // touchPos1 holds the latest point and touchPos2 the previous one, so offset is
                // how far the finger moved since the last moved frame.
                touchPos2 = touchPos1;
                touchPos1 = Input.GetTouch(0).position;

                Vector2 offset = touchPos1 - touchPos2;
                Vector2 pos = new Vector2(transform.localPosition.x + offset.x, transform.localPosition.y + offset.y);

                // Half the scaled map width minus half the viewing width is how far the map may
                // shift each way. For example, width 2000, scale 1 and a view of 1080 give x =
                // 460, so localPosition.x stays between -460 and 460.
                float x = map.sizeDelta.x * transform.localScale.x / 2 - screenWidth / 2;
				float y = map.sizeDelta.y * transform.localScale.y / 2 - screenHeight / 2 + GroupTop.sizeDelta.y / 2;

                if (pos.x > x)
                {
                    pos = new Vector2(x, pos.y);
                }
                else if (pos.x < -x)
                {
                    pos = new Vector2(-x, pos.y);
                }

                if (pos.y > y)
                {
                    pos = new Vector2(pos.x, y);
                }else if (pos.y < -y)
                {
                    pos = new Vector2(pos.x, -y);
                }

                transform.localPosition = pos;
            }else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                isDragging = false;
            }
            // Any other single-touch phase, such as Stationary, leaves the map as it is.
            return;
        }

        // With two or more touches, only the first two are used.
        Touch newTouch1 = Input.GetTouch(0);
        Touch newTouch2 = Input.GetTouch(1);

        //第2点刚开始接触屏幕, 只记录，不做处理
        if (newTouch2.phase == TouchPhase.Began)
        {
            oldTouch2 = newTouch2;
            oldTouch1 = newTouch1;
            return;
        }

        //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型
        float oldDistance    = Vector2.Distance(oldTouch1.position, oldTouch2.position);
        float newDistance    = Vector2.Distance(newTouch1.position, newTouch2.position);

        //两个距离之差，为正表示放大手势， 为负表示缩小手势
        float distanceOffset = newDistance - oldDistance;

        //放大因子， 一个像素按 0.002倍来算(500可调整)
        float scaleFactor    = distanceOffset / 500;
        Vector3 localScale   = transform.localScale;
        // A 50 pixel increase in finger spread gives a scaleFactor of 0.1, so a scale of 1.0
        // becomes 1.1 on all three axes.
        Vector3 scale        = new Vector3(localScale.x + scaleFactor, localScale.y + scaleFactor, localScale.z + scaleFactor);
        // If adding the factor would push either axis below minScale, this frame changes neither
        // scale nor position; only maxScale is clamped.
        if (scale.x >= minScale && scale.y >= minScale)
        {
            if (scale.x >= maxScale)
                scale = new Vector3(maxScale, maxScale, maxScale);
            else if(scale.x < minScale){
                scale = new Vector3(minScale, minScale, minScale);
            }

            transform.localScale = scale;



            // Zooming changes the allowed range, so the current position is clamped again against
            // the new scale.
            float x = map.sizeDelta.x * transform.localScale.x/2 - screenWidth / 2;
			float y = map.sizeDelta.y * transform.localScale.y/2 - screenHeight / 2 + GroupTop.sizeDelta.y / 2;

            Vector2 pos = transform.localPosition;

            if (pos.x > x)
            {
                pos = new Vector2(x, pos.y);
            }else if (pos.x < -x)
            {
                pos = new Vector2(-x, pos.y);
            }

            if (pos.y > y)
            {
                pos = new Vector2(pos.x, y);
            }
            else if (pos.y < -y)
            {
                pos = new Vector2(pos.x, -y);
            }

            transform.localPosition = pos;
        }

        //记住最新的触摸点，下次使用
        oldTouch1            = newTouch1;
        oldTouch2            = newTouch2;
    }


 

}
