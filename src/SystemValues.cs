using UnityEngine;

public static class SystemValues
{
    /// <summary>
    /// Must match the colors and boxs array sizes in TowerMini and the three-per-floor indexing in
    /// ZoneController.
    /// </summary>
    public static readonly int SCORE_PER_CONTAINER = 1000; //컨테이너 당 점수
    public static readonly int MAX_RISKBONUS = 100; // 리스크 보너스의 최대치
    public static readonly int MAX_CONTAINER_FLOOR = 10; // 컨테이너 최대 층
    public static readonly int MAX_CONTAINER_LINE = 3; // 컨테이너 최대 가로줄
    public static readonly int MAX_MODE_COUNT = 16; // 컨테이너 롤 모드수
    public static readonly int UNLOCKSCORE_COIN1 = 10000;
    public static readonly int UNLOCKSCORE_COIN2 = 20000;
    public static readonly int UNLOCKSCORE_COIN3 = 30000;
    public static readonly int MAX_SCORE_ON_POPUP = 40000;

    public static readonly UnityEngine.Color Color_MenuLocked = new UnityEngine.Color(0.73333335f, 0.73333335f, 0.73333335f); // 메뉴 잠겨있을시 컬러

    public static readonly Color[] playerColors = new Color[] { new Color(0.9372549f, 0.9372549f, 0.6039216f), new Color(1f, 0.41960785f, 0.8862745f) }; // 플레이어 간판 변경 컬러

    /// <summary>
    /// These four are public mutable statics, so a change anywhere affects every scene.
    /// </summary>
    public static float heightPopupInMain = 220.0f; // 메인에서 팝업 위치 조정 값
    public static float heightPopupInGame = 110.0f; // 인게임에서 팝업 위치 조정 값
    public static int forwardPopupInMain = -180; // 메인에서 팝업 위치 조정 값
    public static int forwardPopupInGame = -25; // 인게임에서 팝업 위치 조정 값
}
