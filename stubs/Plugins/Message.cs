// Stand-in for the FelloPush SDK's message record (a push notice kept by the service).
public partial class Message
{
    public string message_id;
    public string title;
    public string url;
    public double delivered_at;
    public int read;
}
