/*
 * Credits screen that keeps the base screen's Awake and Update behavior unchanged.
 */
using UnityEngine;
using Privador.UI;

public class CreditsUI : UIScreen
{

    public CreditsUI()
    {
    }

    public override void Awake()
    {
        base.Awake();
        

    }
    public override void Update()
    {
        base.Update();
    }
}
