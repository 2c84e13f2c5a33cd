using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Round clock: the image fills as currentAmount seconds pass out of TurnTime.
/// </summary>
public class RadialTimer : MonoBehaviour
{
    public float TurnTime = 90;
    public float currentAmount;

    void Update()
    {
        currentAmount += Time.deltaTime;
        GetComponent<Image>().fillAmount = currentAmount / TurnTime;
    }
}
