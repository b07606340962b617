/*
 * Splits a comma-separated time string into hour, minute and second labels.
 */
using System;
using UnityEngine;

public class CountDownLabel : MonoBehaviour
{
    public UILabel l_h;
    public UILabel l_m;
    public UILabel l_s;

    public void setTime(string str)
    {
        string[] vars = str.Split(","[0]);
        // With fewer than three parts the labels keep their old text.
        if (vars.Length >= 3)
        {
            this.l_h.text = vars[0];
            this.l_m.text = vars[1];
            this.l_s.text = vars[2];
        }
    }


}
