/*
 * A paged help panel whose pages are stacked siblings. Showing a page moves it last among its
 * siblings so it draws on top, arrow buttons hide at the ends, and button listeners exist only
 * while the panel is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class Help : MonoBehaviour
{
    int page_cnt;
    [SerializeField] Button left;
    [SerializeField] Button right;
    [SerializeField] Button close;
    [SerializeField] Transform[] page;

    public void NextPage()
    {
        page_cnt++;
        PageUpdate();
    }
    public void BackPage()
    {
        page_cnt--;
        PageUpdate();
    }
    public void PageUpdate()
    {
        page_cnt = Mathf.Clamp(page_cnt, 0, page.Length);
        page[page_cnt].SetAsLastSibling();
        left.gameObject.SetActive(page_cnt > 0);
        // The right arrow hides on the last page, index page.Length - 1.
        right.gameObject.SetActive(page_cnt < page.Length - 1);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }

    void Awake()
    {
        // This stacks the pages in array order before the panel starts hidden.
        foreach (Transform p in page) p.SetAsLastSibling();
        Close();
    }

    void OnEnable()
    {
        // Each reopening starts at the first page.
        page_cnt = 0;
        PageUpdate();
        left.onClick.AddListener(BackPage);
        right.onClick.AddListener(NextPage);
        close.onClick.AddListener(Close);
    }
    void OnDisable()
    {
        // Removing listeners here stops OnEnable from adding duplicates on the next opening.
        left.onClick.RemoveListener(BackPage);
        right.onClick.RemoveListener(NextPage);
        close.onClick.RemoveListener(Close);
    }
}
