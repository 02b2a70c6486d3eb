/*
 * Runs an action for a mouse click based on the name of the GameObject it sits on. Period buttons
 * call LeaderBoard.instance.Show, difficulty buttons call ResetShow, and the back button loads the
 * Menu scene.
 */
using UnityEngine;

public class LeaderBoardButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown()
    { 
        // Renaming the object in the scene changes which action runs, and any unlisted name leaves
        // the click without effect.
        switch (gameObject.name)
        {
            case "btn_day":
                LeaderBoard.instance.Show(0); break;
            case "btn_week":
                LeaderBoard.instance.Show(1); break;
            case "btn_all":
                LeaderBoard.instance.Show(2); break;

            case "btn_easy":
                LeaderBoard.instance.ResetShow(0); break;
            case "btn_normal":
                LeaderBoard.instance.ResetShow(1); break;
            case "btn_hard":
                LeaderBoard.instance.ResetShow(2); break;


            case "btn_back":
                GamePlayManager.LoadScene("Menu"); break;
            case "btn_friend":
                    break;
            case "btn_sendFB":
                    break;
        }

    }
}
