/*
 * Stores a named colour range as minimum and maximum bounds for each RGB channel; the constructor
 * sets the bounds but not colorName.
 */
using System;
using UnityEngine;

[Serializable]
public class NewColorList
{
    public string colorName;

    public float maxR;
    public float minR;
    public float maxG;
    public float minG;
    public float maxB;
    public float minB;

    public NewColorList(float _maxR, float _minR, float _maxG, float _minG, float _maxB, float _minB)
    {

        maxR = _maxR;
        minR = _minR;
        maxG = _maxG;
        minG = _minG;
        maxB = _maxB;
        minB = _minB;
    }
}
