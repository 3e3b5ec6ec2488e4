/*
 * Network-wait overlay driven by StartCheck and EndCheck. Starting a check blocks input at once;
 * Update shows the visible indicator after checkNetTimer unscaled seconds and ends the check after
 * maxCheckTimer seconds. A server disconnect also ends the check, and while no check runs Update
 * hides both objects.
 */
using System;
using UnityEngine;

public class UIPanelNetLoading : UIPanelSingletonBase<UIPanelNetLoading>
{
    public GameObject ui;
    public GameObject blockRaycastImage;
    public float checkNetTimer;
    float _timer = 0;
    public float maxCheckTimer;
    bool isChecking = false;
    public static UIPanelNetLoading Open()
    {
        return Open("UI/PanelNetLoading");
    }
    protected override void Awake() {
        base.Awake();
        Client.Instance.onDisconnectedFromServer += new Action<Client>(OnDisconnectedFromServer);
    }
    protected override void OnDestroy() {
        base.OnDestroy();
        Client.Instance.onDisconnectedFromServer -= new Action<Client>(OnDisconnectedFromServer);
    }
    public void StartCheck(int protocol, bool ignoreIfNotConnected = true) {
        // With the default flag, nothing is blocked while the client is disconnected.
        if(ignoreIfNotConnected && !Client.Instance.isConnected) {
            return;
        }
        // _timer is not reset here, so calling StartCheck during a running check continues the
        // existing wait instead of restarting it.
        isChecking = true;
        blockRaycastImage.SetActive(true);
    }
    public void EndCheck(int protocol) {
        isChecking = false;
        _timer = 0;
        blockRaycastImage.SetActive(false);
    }
    void Update() {
        if(isChecking) {
            // Unscaled time keeps the timeout advancing even when Time.timeScale is zero.
            _timer += Time.unscaledDeltaTime;
            if(_timer >= checkNetTimer) {
                ui.SetActive(true);
            }
            if(_timer >= maxCheckTimer) {
                isChecking = false;
                _timer = 0;
            }
        }
        else {
            ui.SetActive(false);
            blockRaycastImage.SetActive(false);
        }
    }
    void OnDisconnectedFromServer(Client obj) {
        isChecking = false;
        _timer = 0;
    }
}
