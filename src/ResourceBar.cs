/*
 * One adjustable resource counter from 0 to 10, where each point costs one hour from the shared
 * ResourceManager pool. Add and Subtract change the count and the pool together and redraw the bar
 * and label; Update keeps the plus and minus buttons enabled only while the matching change is
 * still possible.
 */
using UnityEngine;

public class ResourceBar : MonoBehaviour
{
    public ResourceManager _resourceManager;
    public UIProgressBar _bar;
    public GameObject _plus;
    public GameObject _minus;
    public SpriteText _numText;
    public eResource _resourceType;
    /// <summary>
    /// Points chosen, kept between 0 and 10; numScale converts it to the amount that is shown and
    /// later stored.
    /// </summary>
    public int number = 0;
    public int numScale = 1;

    void OnDestroy()
    {
        _resourceManager = null;
        _bar = null;
        _plus = null;
        _minus = null;
        _numText = null;
    }

    void Start()
    {
        // The bar is never fully empty: value = number / 10.1 + 0.00990099, so 0 points gives
        // about 0.0099 and 10 points about 1.0.
        _bar.Value = 0.00990099f;

        if (_resourceManager == null)
        {
            _resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
        }
    }

    void Update()
    {
        if (_plus.GetComponent<UIButton>().controlIsEnabled)
        {
            // Plus turns off when the pool is spent or the cap of 10 is reached, and turns back on
            // only when both clear.
            if (_resourceManager.CurrentHours >= _resourceManager.TotalHours || number >= 10)
            {
                _plus.GetComponent<UIButton>().controlIsEnabled = false;
            }
        }
        else
        {
            if (_resourceManager.CurrentHours < _resourceManager.TotalHours && number < 10)
            {
                _plus.GetComponent<UIButton>().controlIsEnabled = true;
            }
        }

        if (_minus.GetComponent<UIButton>().controlIsEnabled)
        {
            // Minus turns off at zero points or when no hours are spent.
            if (_resourceManager.CurrentHours <= 0 || number <= 0)
            {
                _minus.GetComponent<UIButton>().controlIsEnabled = false;
            }
        }
        else
        {
            if (_resourceManager.CurrentHours > 0 && number > 0)
            {
                _minus.GetComponent<UIButton>().controlIsEnabled = true;
            }
        }
    }

    public void Add()
    {
        if (number < 10 && _resourceManager.CurrentHours < _resourceManager.TotalHours)
        {
            number++;
            _resourceManager.CurrentHours++;
            _bar.Value = (number / 10.1f) + 0.00990099f;
            // The label shows the scaled amount, so 4 points with numScale 25 reads "100".
            _numText.Text = (number * numScale) + string.Empty;
        }
    }

    public void Subtract()
    {
        if (number > 0 && _resourceManager.CurrentHours > 0)
        {
            number--;
            _resourceManager.CurrentHours--;
            _bar.Value = (number / 10.1f) + 0.00990099f;
            _numText.Text = (number * numScale) + string.Empty;
        }
    }
}
