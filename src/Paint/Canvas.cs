/*
 * A UI paint surface. Awake sizes a texture to the RawImage's world rectangle and shows it. A
 * pointer-down stamps a dot and opens a new stroke record, and each drag draws a segment from the
 * last pointer position and appends that point to the stroke. Strokes are kept in a history capped
 * by limit. Undo drops the last stroke, clears to white and replays the rest, with all drawing
 * done through DrawTexture2D between Begin and End.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Paint{
    public class Canvas : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler{
        Vector2 prev = new Vector2();

        List<Pencil> log;

        /// <summary>
        /// When positive, this is the maximum number of strokes kept, and the oldest is dropped
        /// once it is reached; zero or a negative value keeps every stroke.
        /// </summary>
        [SerializeField] private int limit = -1;
        [SerializeField] private int pensize = 3;

        /// <summary>
        /// This is set at the end of Awake, and the pointer handlers return early until then.
        /// </summary>
        bool init = false;
        Rect rect;
        DrawTexture2D m_drawTex2D;

        [SerializeField]
        UnityEngine.Canvas canvas;

        [SerializeField]
        RawImage paint_canvas;

        [SerializeField]
        Texture2D texture;

        [SerializeField]
        Color color = Color.black;

        private int width{
            get{
                return (int)rect.width;
            }
        }

        private int height{
            get{
                return (int)rect.height;
            }
        }

        public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData){
            if (!init){ return; }

            // Converts the pointer position to texture pixels by subtracting the rect's lower-left
            // corner; for example, a press at (150, 220) over a rect starting at (100, 200) gives
            // pixel (50, 20).
            var x = (int)(eventData.position.x - rect.x);
            var y = (int)(eventData.position.y - rect.y);

            prev = eventData.position;
            m_drawTex2D.Begin(texture);

            m_drawTex2D.DrawLine(x , y ,
                                 x , y , color, pensize);

            m_drawTex2D.End();

            if (limit > 0){
                if (log.Count >= limit){
                    log.RemoveAt(0);
                }
            }

            // Both points are equal, so Undo's replay redraws the dot as a zero-length line; drags
            // append further points.
            log.Add(new Pencil{
                size = pensize,
                pen_color = color,
                point = new List<Vector2>{
                    new Vector2(x, y),
                    new Vector2(x, y)
                }
            });
        }

        public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData){
            if (!init){ return; }

            Debug.Log("delta:" + eventData.delta);
            Debug.Log("position:" + eventData.position);
            Debug.Log("pressPosition:" + eventData.pressPosition);

            int prevx = (int)(prev.x - rect.x);
            int prevy = (int)(prev.y - rect.y);
            int currx = (int)(eventData.position.x - rect.x);
            int curry = (int)(eventData.position.y - rect.y);
            Debug.LogFormat("{0},{1},{2},{3}", prevx, prevy, currx, curry);

            prev = eventData.position;
            m_drawTex2D.Begin(texture);

            m_drawTex2D.DrawLine(prevx , prevy ,
                                 currx , curry, color, pensize);
            m_drawTex2D.End();
            // Relies on OnPointerDown having already added a stroke; with an empty log this index
            // would throw.
            if (log[log.Count - 1].point == null){
                log[log.Count - 1].point = new List<Vector2>{
                    new Vector2(prevx, prevy)
                };
            }
            log[log.Count - 1].point.Add(new Vector2(currx, curry));
        }

        public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData){
            if (!init){ return; }
        }

        public void SetPenSize(int size){
            pensize = size;
        }

        public void SetColor(Color col){
            color = col;
        }

        /// <summary>
        /// Rebuilds rather than reverting pixels: it removes the newest stroke, whitens the
        /// texture, then redraws each remaining stroke as consecutive segments in its own colour
        /// and size.
        /// </summary>
        public void Undo(){
            if (log.Count <= 0){ return; }
            log.RemoveAt(log.Count-1);
            Clear();
            m_drawTex2D.Begin(texture);
            foreach(var l in log){
                for(int i = 1;i < l.point.Count;i++){
                    m_drawTex2D.DrawLine(
                        (int)l.point[i-1].x ,(int)l.point[i-1].y,
                        (int)l.point[i].x, (int)l.point[i].y, l.pen_color, l.size);
                }
            }
            m_drawTex2D.End();
        }

        public void Clear(){
            m_drawTex2D.Begin(texture);
            m_drawTex2D.Clear(new Color(1f, 1f, 1f));
            m_drawTex2D.End();
        }

        public byte[] GetImageData(){
            return texture.EncodeToPNG();
        }

        public Texture2D GetTexture(){
            return texture;
        }

        void Awake(){
            Vector3[] corners = new Vector3[4];
            paint_canvas.rectTransform.GetWorldCorners(corners);
            // Corner 0 is bottom-left and corner 2 is top-right, so their differences give the
            // width and height.
            rect = new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);

            // The texture is sized to the rect in whole units, so one unit maps to one pixel in
            // the handlers.
            texture = new Texture2D(width, height, TextureFormat.RGB24, false);
            texture.filterMode = FilterMode.Bilinear;
            texture.wrapMode = TextureWrapMode.Clamp;

            paint_canvas.texture = texture;
            m_drawTex2D = new DrawTexture2D();

            log = new List<Pencil>();

            init = true;
        }

        void Start(){
            // Paints the new texture white before any drawing happens.
            Clear();
        }
    }

    /// <summary>
    /// A stroke record holding the colour, the size and the ordered pixel points that Canvas.Undo
    /// replays; its ICommand methods are empty.
    /// </summary>
    public class Pencil : ICommand
    {

        public Color pen_color;
        public int size = 5;
        public List<Vector2> point;

        public void Action(){
        }

        public void Undo(){
        }

        public void Redo(){
        }
    }
}
