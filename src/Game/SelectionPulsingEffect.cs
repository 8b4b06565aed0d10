/*
 * While selected, pulses the color of every child Renderer between colorStart and colorEnd. Once
 * deselected, it eases lerp back toward colorStart. Selection and deselection arrive through the
 * ISelectionSubscriber callbacks, which start or stop the pulse.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
public class SelectionPulsingEffect : MonoBehaviour, ISelectionSubscriber
{
    private static float pi4 = Mathf.PI * 4f;
    
    public Color colorStart = Color.black;
    public Color colorEnd = Color.gray;
    public float frequency = 1.0f;
    public float disableSpeed = 0.75f;
    
    private float timer = 0f;
    
    private bool isPulsing;
    
    private bool IsPulsing
    {
        get
        {
            return isPulsing;
        }

        set
        {
            isPulsing = value;
            if(isPulsing)
                timer = 0f;
        }
    }

    private float lerp;
    
    void Start()
    {
        // Each RGB channel is raised by 1 once, so the default black becomes 1 and the default
        // gray becomes 1.5 per channel.
        colorStart = new Color(colorStart.r+1f, colorStart.g+1f, colorStart.b+1f, colorStart.a);
        colorEnd = new Color(colorEnd.r+1f, colorEnd.g+1f, colorEnd.b+1f, colorEnd.a);
    }
    
    public void OnManagedSelection()
    {
        IsPulsing = true;
    }
    
    public void OnManagedDeselection()
    {
        IsPulsing = false;
    }
    
    public bool IsActive()
    {
        return enabled;
    }
    
    void UpdateMaterials()
    {
        var rendererList = GetComponentsInChildren<Renderer>();
        
        if(rendererList == null)
            return;
        
        foreach(Renderer renderer in rendererList)
        {
            renderer.material.color = Color.Lerp(colorStart, colorEnd, lerp);
        }
    }
    
    void Update()
    {
        if(frequency == 0)
            return;

        if(IsPulsing)
        {
            timer += Time.deltaTime;
            
            // The sine is mapped into 0..1. With frequency 1 the period is 0.5 s, and it starts at
            // 0.5 because the timer resets on selection.
            lerp = (Mathf.Sin(timer * pi4 * frequency) / 2f) + 0.5f;
            
            UpdateMaterials();
        }
        
        else if(lerp != 0f)
        {
            // With default values lerp falls by about 9.4 per second, so a fade from 1 takes about
            // 0.11 s. The clamp lands exactly on 0, which stops further updates.
            lerp = Mathf.Clamp(lerp - Time.deltaTime * pi4 * frequency * disableSpeed, 0f, 1f);
            
            UpdateMaterials();
        }
    }
}

}
