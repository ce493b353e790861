/*
 * Plays idle, walk or attack when A, W or D is pressed. If the object has its own Animation
 * component, the clip plays there; otherwise each child is treated as a separate animated variant,
 * and only the child named after the clip stays active.
 */
using UnityEngine;
using System.Collections.Generic;

public class mySence : MonoBehaviour {
    private Animation animation;
    private Dictionary<string,Animation> anims;
    private bool isanim;
    void Start()
    {
        if (gameObject.GetComponent<Animation>() != null)
        {
            animation = gameObject.GetComponent<Animation>();
            isanim = true;

        }
        else
        {
            isanim = false; 
            anims = new Dictionary<string, Animation>();
            foreach (Transform child in transform)
            {
                // Keys are child names, so two children with the same name make Add throw; a child
                // without an Animation is stored as null.
                anims.Add(child.name, child.GetComponent<Animation>());
            }
        }
    }

    void dicPlayAnim(string name)
    {
        foreach (var key in anims.Keys)
        {
            if (key != name)
            {
                anims[key].transform.SetActive(false);
            }
            else
            {
                anims[key].transform.SetActive(true);
            }
        }
        // Relies on the chosen child's Animation holding a clip with the same name as the child.
        anims[name].Play(name);
    }
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            if (isanim) {
                animation.Play("idle");
            }
            else
            { 
                dicPlayAnim("idle");
            }
        }
        else if(Input.GetKeyDown(KeyCode.W))
        {
            if (isanim)
            {
                animation.Play("walk");
            }
            else
            {
                dicPlayAnim("walk");
            }
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            if (isanim)
            {
                animation.Play("attack");
            }
            else
            {
                dicPlayAnim("attack");
            }
        }
    }
}
