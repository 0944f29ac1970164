/*
 * Holds three public boolean flags, each false on creation.
 */
using UnityEngine;
using BriroFen;

//The data of UI_Model
public class UI_Model {
    public bool RiskWindow = false;
    public bool ConfirmWindow = false;
    public bool CarPlace = false;


    public UI_Model() {
    }


}
