/*
 * Handles main-menu buttons. Each loader either loads its scene at once or, when rotateMenu is
 * set, changes the three rotators and loads the scene one second later through a named Invoke.
 */
using UnityEngine;

public class MenuLoading : MonoBehaviour 
{
    public RotateScript r1;
    public RotateScript r2;
    public RotateScript r3;
    public bool rotateMenu;

    public void LoadMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    public void LoadGame()
    {
        rotate();
        if(rotateMenu)
            Invoke("ChangeLeve2", 1f);
        else
            Application.LoadLevel("MainScene");
    }

    public void LoadTutorial()
    {
        rotate();
        if(rotateMenu)
            Invoke("ChangeLeve3", 1f);
        else
            Application.LoadLevel("Tutorial");
    }

    public void LoadSensitivity()
    {
        rotate();
        if(rotateMenu)
            Invoke("ChangeLeve4", 1f);
        else
            Application.LoadLevel("Sensitivity");
    }

    public void LoadMoreGames()
    {
        rotate();
        if(rotateMenu)
            Invoke("ChangeLeve5", 1f);
        else
            Application.LoadLevel("About");
    }

    public void Exit()
    {
        rotate();
        // Quits at once, so the rotation change has no delay to play out.
        Application.Quit();
    }

    void ChangeLeve2()
    {
        Application.LoadLevel("MainScene");
    }

    void ChangeLeve3()
    {
        Application.LoadLevel("Tutorial");
    }

    void ChangeLeve4()
    {
        Application.LoadLevel("Sensitivity");
    }

    void ChangeLeve5()
    {
        Application.LoadLevel("About");
    }

    void rotate()
    {
        if(!rotateMenu) return;
        // Multiplying by -5 flips each r's sign and scales it fivefold.
        r1.r*= -5;
        r2.r*= -5;
        r3.r*= -5;
    }
}
