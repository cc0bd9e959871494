/*
 * Runs a three-level message panel stack, launcher then list then detail, backed by a FelloPush
 * component found in Start. OpenView and CloseView move currentIndex along viewStates and call
 * each level's open and close methods by name. The list rebuilds one node per stored message;
 * clicking a node stores its id and opens detail, which loads the message URL into a web view and
 * marks the message read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MessageController : MonoBehaviour
{
    [SerializeField] public RectTransform MessageListNodePrefab;

    public RectTransform MessageLauncherTransform;
    public RectTransform MessageListTransform;
    public RectTransform MessageDetailTransform;
    public RectTransform MessageListContentTransform;

    List<ViewState> viewStates;
    private FelloPush fello;
    private int currentIndex = 0;
    private string currentMessageId;

    public MessageController()
    {
        // The position of each entry is its level index; ViewState's static indices must match
        // this order.
        List<ViewState> list = new List<ViewState>();
        list.Add(new ViewState("OpenLauncher", "CloseLauncher", true));
        list.Add(new ViewState("OpenList", "CloseList", true));
        list.Add(new ViewState("OpenDetail", "CloseDetail", true));
        viewStates = list;
    }

    // Use this for initialization
    void Start()
    {
        // Requires a scene object named FelloPush that carries the component; every method that
        // uses fello depends on Start having run.
        fello = GameObject.Find("FelloPush").GetComponent<FelloPush>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenView(int index)
    {
        if (index <= 0 || index > viewStates.Count)
        {
            throw new ArgumentException("view index out of range", "index");
        }

        if (currentIndex == 0 && index == 0)
        {
            // 何もしない
            return;
        }

        if (currentIndex == viewStates.Count && index == viewStates.Count)
        {
            // 何もしない
            return;
        }

        // Steps forward one level at a time, closing each level and opening the next; for example,
        // going from 0 to 2 closes the launcher, opens the list, closes the list and opens the
        // detail. Invoke with zero delay schedules the methods by name, so the strings must match
        // private methods here.
        for (int i = currentIndex; i < index; i++)
        {
            ViewState currentState = viewStates[i];
            ViewState nextState = viewStates[i + 1];

            Invoke(currentState.CloseMethod, 0f);
            Invoke(nextState.OpenMethod, 0f);
        }

        currentIndex = index;
    }

    public void OpenViewForDetail(string messageId)
    {
        // Stored first because OpenDetail reads currentMessageId when it runs.
        currentMessageId = messageId;

        OpenView(ViewState.IndexDetail);
    }

    public void CloseView()
    {
        // Steps back exactly one level; at the launcher nothing happens.
        if (currentIndex <= 0)
        {
            return;
        }

        ViewState currentState = viewStates[currentIndex];
        ViewState prevState = viewStates[currentIndex - 1];

        Invoke(currentState.CloseMethod, 0f);
        Invoke(prevState.OpenMethod, 0f);

        currentIndex--;
    }

    private void OpenLauncher()
    {
        MessageLauncherTransform.gameObject.SetActive(true);
    }

    private void CloseLauncher()
    {
        MessageLauncherTransform.gameObject.SetActive(false);
    }

    private void OpenList()
    {
        MessageListTransform.gameObject.SetActive(true);
        // Shows the stored messages at once and then asks fello to refresh; onUpdateMessages
        // rebuilds the list again when it is called.
        this.ReloadMessages();
        this.fello.UpdateMessages();
    }

    private void ReloadMessages()
    {
        // Destroy is deferred to the end of the frame, so the old nodes stay children until then
        // while the new ones are appended.
        foreach (Transform child in MessageListContentTransform)
        {
            GameObject.Destroy(child.gameObject);
        }

        IList<Message> storedMessages = this.fello.GetStoredMessages();
        foreach (Message message in storedMessages)
        {
            var messageId = message.message_id;
            string title = message.title;
            // delivered_at is taken as seconds since the Unix epoch in UTC and shown in local
            // time; month, day and hour are not zero-padded.
            System.DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            string date = dateTime.AddSeconds(message.delivered_at).ToLocalTime().ToString("yyyy/M/d H:mm:ss");
            bool read = message.read == 1;



            RectTransform node = GameObject.Instantiate<RectTransform>(MessageListNodePrefab);
            // messageId is declared inside the loop, so each button's closure captures its own id.
            node.GetComponentInChildren<Button>().onClick.AddListener(() => { OpenViewForDetail(messageId); });
            node.Find("Button/Title").gameObject.GetComponent<Text>().text = title;
            node.Find("Button/Date").gameObject.GetComponent<Text>().text = date;
            // The Read marker is shown only for unread messages, where read is not 1.
            node.Find("Button/Read").gameObject.SetActive(!read);
            node.SetParent(MessageListContentTransform, false);
        }

        int unreadCount = this.fello.GetUnreadMessageCount();
        this.SetUnreadCount(unreadCount);
    }

    public void SetUnreadCount(int unreadCount)
    {
        // The base label is shown alone at zero unread, with the count appended otherwise.
        string label = "お知らせ一覧を開く";
        GameObject buttonText = MessageLauncherTransform.Find("Container/Button/Text").gameObject;
        if (unreadCount == 0) {
            buttonText.GetComponent<Text>().text = label;
        } else {
            buttonText.GetComponent<Text>().text = label + " (未読 " + unreadCount + " 件)";
        }
    }

    private void CloseList()
    {
        MessageListTransform.gameObject.SetActive(false);
        foreach (Transform child in MessageListContentTransform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    private void OpenDetail()
    {
        // With no id selected it returns before the panel is activated.
        if (currentMessageId == null || currentMessageId.Equals(string.Empty))
        {
            return;
        }

        MessageDetailTransform.gameObject.SetActive(true);
        Message message = this.fello.GetMessage(currentMessageId);

        WebViewObject webViewObject = MessageDetailTransform.gameObject.GetComponentInChildren<WebViewObject>();
        // The web view is initialised on every open, with its messages only logged.
        webViewObject.Init(msg =>
        {
            Debug.Log(msg);
        });
        webViewObject.SetMargins(10, 100, 10, 10);
        webViewObject.LoadURL(message.url);
        webViewObject.SetVisibility(true);

        // Marks the message read and then asks fello to refresh the list.
        this.fello.MarkMessagesRead(new List<string>() { this.currentMessageId });
        this.fello.UpdateMessages();
    }

    private void CloseDetail()
    {
        WebViewObject webViewObject = MessageDetailTransform.gameObject.GetComponentInChildren<WebViewObject>();
        webViewObject.SetVisibility(false);

        MessageDetailTransform.gameObject.SetActive(false);
    }


    /// <summary>
    /// Holds the names of a level's open and close methods for Invoke.
    /// </summary>
    private class ViewState
    {
        public static int IndexLauncher = 0;
        public static int IndexList = 1;
        public static int IndexDetail = 2;

        public ViewState(string open, string close, bool enabled)
        {
            OpenMethod = open;
            CloseMethod = close;
            Enabled = enabled;
        }

        public string OpenMethod { get; set; }
        public string CloseMethod { get; set; }
        public bool Enabled { get; set; }
    }

    public void onLaunchFromNotification(string param)
    {
        Debug.Log("MessageController onLaunchFromNotification:" + param);

        // プッシュ通知起動のペイロードにメッセージが含まれている場合、
        // ペイロードを通知のみにした上で、ここで対応すると良いでしょう。
    }

    public void onLaunchFromMessage(string param)
    {
        Debug.Log("MessageController onLaunchFromMessage:" + param);

        // お知らせ起動のペイロードにurl,openなどが含まれている場合、
        // SDK組み込み部分で対応されています。ここでは足りない部分を対応しましょう。

        CallbackParams callbackParams = LitJson.JsonMapper.ToObject<CallbackParams>(param);
        string messageId = callbackParams.id;
        this.fello.MarkMessagesRead(new List<string>() { messageId } );

        Message message = this.fello.GetMessage(messageId);
        string id = message.message_id;

        this.OpenViewForDetail(id);
    }

    public void onUpdateMessages()
    {
        Debug.Log("MessageController onUpdateMessages");
        this.ReloadMessages();
    }
}
