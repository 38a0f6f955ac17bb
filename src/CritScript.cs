/*
 * Drives one touch target. Start caches the Image colour and the child line components, and the
 * other methods recolour the image, its child slash line and an optional next line to show normal,
 * hovered or red states. It can also move the target to a random spot inside a bounds box, or ask
 * the child slash to reposition.
 */
using UnityEngine;
using UnityEngine.UI;

public class CritScript : MonoBehaviour
{
    [HideInInspector]
    public bool touched;
    public Color over;
    private Color normalColor;

    public BoxCollider2D spawnBounds;
    private Image img;

    private LineRenderer childSlash;
    private SlashScript childSlashScrip;

    public LineRenderer nextLine;
	// Use this for initialization
	void Start ()
    {
        childSlash = GetComponentInChildren<LineRenderer>();
        childSlashScrip = GetComponentInChildren<SlashScript>();
        img = GetComponent<Image>();
        // Saved so that isVisible and isOver can restore the starting colour, which means both
        // need Start to have run first.
        normalColor = img.color;
	}
	
    public void SetTouched(bool value)
    {
        touched = value;
    }

    public void isVisible(bool value)
    {
        if(value)
            img.color = normalColor;

        if(childSlash != null)
        {
            childSlash.SetColors(Color.white, Color.white);
            childSlash.enabled = value;
        }
    }

    public void isOver(bool value)
    {
        if(!value) 
        {
            img.color = normalColor;
            if(childSlash != null)
                childSlash.SetColors(Color.white, Color.white);
        }
        else 
        {
            img.color = over;
            if(childSlash != null)
            {
                // The sound plays only when a child line exists, so a target without one hovers
                // silently.
                childSlash.SetColors(over, over);
                MainControl.Instance.player.PlaySoundBO();
            }

            if(nextLine != null)
                nextLine.SetColors(over, Color.white);
        }
    }

    public void setRed()
    {
        img.color = Color.red;
        if(childSlash != null)
            childSlash.SetColors(Color.red, Color.red);
        if(nextLine != null)
            nextLine.SetColors(Color.red, Color.white);
    }

    public void SetRandomPosition()
    {
        // Each axis is uniform within half the collider's size on either side of the collider
        // object's position: for a 4×2 box at (0,0), x falls in -2..2 and y in -1..1.
        transform.position = new Vector3(Random.Range(spawnBounds.transform.position.x - spawnBounds.size.x * 0.5f, spawnBounds.transform.position.x + spawnBounds.size.x * 0.5f),
                                         Random.Range(spawnBounds.transform.position.y - spawnBounds.size.y * 0.5f, spawnBounds.transform.position.y + spawnBounds.size.y * 0.5f),
                                         0);
    }

    public void UpdateSlashPositions()
    {
        if(childSlashScrip != null)
            childSlashScrip.UpdatePosition();
    }
}
