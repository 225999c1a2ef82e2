/*
 * Steps through a ring of help animations. init returns to page 0; help_right and help_left play a
 * browse sound and move the index with wraparound; change_anim swaps the single child under
 * anim_parent for a fresh copy of that page's prefab and sets the title to TEXT.HOWTODRAW plus the
 * page number.
 */
using UnityEngine;
using UnityEngine.UI;

public class Help : MonoBehaviour {

    public GameObject[] anims;
    public Transform anim_parent;
    public int help_page;
    public Text title;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
       	       
	}

    public void init()
    {
        help_page = 0;
        change_anim();
    }

    public void help_right()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
        // With 4 animations, right from page 3 goes to 0, and left from page 0 goes to 3.
        if (help_page == anims.Length - 1) help_page = 0;
        else help_page++;

        change_anim();
    }

    public void help_left()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
        if (help_page == 0) help_page = anims.Length - 1;
        else help_page--;

        change_anim();
    }

    private void change_anim()
    {
           // Destroy Child
        GameObject temp;
        if (anim_parent.childCount > 0)
        {
            temp = anim_parent.GetChild(0).gameObject;
            // Destroy takes effect at the end of the frame, and only child 0 is removed, so one
            // page is expected under the parent at a time.
            Destroy(temp);
        }
        
        // Instantiate New Anim
        temp = Instantiate(anims[help_page]);
        temp.SetActive(true);
        temp.transform.SetParent(anim_parent, false);
        temp.transform.localPosition = new Vector3(0, 0, 0);

        // Change Title Text
        title.text = TEXT.HOWTODRAW + help_page;
    }
}
