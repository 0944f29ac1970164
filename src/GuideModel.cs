using UnityEngine;
using BriroFen;
using Protocol;

/// <summary>
/// Both Unity callbacks are empty, so attaching this adds no behaviour.
/// </summary>
public class GuideModel : MonoBehaviour {
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {

    }
}
