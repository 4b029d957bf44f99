/*
 * Implements the framework's bootstrap hooks. Only OnStart does work: once services are available,
 * it moves any EventSystem found in the scene under the same parent as the UI kit's camera.
 */
using UnityEngine;

using TinaX;
using TinaX.Services;
using TinaX.UIKit;
using UnityEngine.Rendering.Universal;

public class AppBootstrap : IXBootstrap
{
    void IXBootstrap.OnInit(IXCore core)
    {

    }

    void IXBootstrap.OnStart(IXCore core)
    {
        IUIKit uiService = core.GetService<IUIKit>();
        var go_es = GameObject.FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
        if (go_es != null)
        {
            go_es.transform.parent = uiService.UICamera.transform.parent;
        }
    }

    void IXBootstrap.OnAppRestart()
    {
    }

    void IXBootstrap.OnQuit()
    {
    }
}
