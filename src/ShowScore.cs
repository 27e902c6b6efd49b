/*
 * Each frame writes the shared GameControl score, rounded to a whole number, into the assigned
 * object's text component.
 */
using TMPro;
using UnityEngine;

public class ShowScore : MonoBehaviour
{
    public GameObject objective;
    TextMeshProUGUI objectiveText;

    private void Start()
    {
        objectiveText = objective.GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        objectiveText.text = Mathf.Round(GameObject.FindObjectOfType<GameControl>().score).ToString();
    }
}
