/*
 * Declares six parameterless click callbacks that any implementing class must provide.
 */
using UnityEngine;

public interface IEventHandler {
	void OnReturnInGamePanelClick();
    void OnReturnInLevelChoosePanelClick();
    void OnNextClick();
    void OnTipClick();
    void OnTipConfirmClick();
    void OnShareInGamePanelClick();
}
