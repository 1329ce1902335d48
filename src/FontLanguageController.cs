using UnityEngine;
using UnityEngine.UI;

public class FontLanguageController : MonoBehaviour
{
    public Font fontEng;
    public Font fontMy;
    private Font fontDefault;

    private void Awake()
    {
        fontDefault = fontEng;
        // Only the exact value "my" selects fontMy; any other value keeps fontEng. The font is
        // chosen once, in Awake.
        if(PlayerPrefs.GetString("SELRILIA.systemLanguage").Equals("my"))
        {
            fontDefault = fontMy;
        }
        Text text = gameObject.GetComponent<Text>();
		if (text != null)
		{
	        text.font = fontDefault;
		}
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
