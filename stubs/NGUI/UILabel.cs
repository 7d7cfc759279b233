// Stands in for the NGUI library's UILabel: the text is kept, nothing is drawn.
public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}
}
