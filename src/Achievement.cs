/*
 * Holds an achievement's name, description and gem reward; the constructor leaves gems at zero.
 */
using UnityEngine;

public class Achievement{
    public string name;
    public string desc;
    public int gems;

    public Achievement(string newName, string newDesc){
        name=newName;
        desc=newDesc;
    }
}
