/*
 * Sizes the view once at startup: the device height-to-width ratio is compared with 1.65, a
 * display size is derived within the Max limits, the camera viewport is narrowed so the remainder
 * shows clear color, and the results stay in static fields for other code to read.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {
    // 必要縦横比9:16
    public const float MustWidth = 640.0f;
    public const float MustHeight = 1056.0f;
    // 縦横の切捨上限、情報を優先して大きめに取る
    public const float MaxWidth = 792.0f;
    public const float MaxHeight = 1136.0f;
    // 縦横比(aspectは最初から使われているので頭に付けました)
    public static float MustAspect;
    public static float DeviceAspect;
    public static float DisplayWidth;
    public static float DisplayHeight;
    public static float DisplayAspect;

    public static float ChangeAspect;

    void Awake() {
        Camera selfCamera = gameObject.GetComponent<Camera>();
        // 試作機仕様の16:9でカメラ制御
        MustAspect = 1.65f;
        DeviceAspect = (float)Screen.height / (float)Screen.width;
        // For a 1000x1000 screen, DeviceAspect 1 gives width 1056, capped to 792; DisplayAspect is
        // then 1.333 and ChangeAspect 0.75, so the viewport spans x 0.125 to 0.875.
        if (DeviceAspect <= MustAspect) {
            // 端末機のアスペクト比が小さい=横長の場合（XperiaZは横長の16:9）
            DisplayWidth = MustHeight / DeviceAspect;
            if ( DisplayWidth > MaxWidth ) {
                DisplayWidth = MaxWidth;
            }
            DisplayHeight = MustHeight;
            DisplayAspect = DisplayHeight / DisplayWidth;
            ChangeAspect = DeviceAspect / DisplayAspect;
            // 画面の 端末高さに合わせて表示縦横比に収めるカメラにする（余白はクリアカラーになる）
            selfCamera.rect = new Rect((1.0f - ChangeAspect) * 0.5f, 0.0f, ChangeAspect, 1.0f);
            // Orthographic size is half the view height, so this gives 100 display units per world
            // unit; a height of 1056 yields 5.28.
            selfCamera.orthographicSize = DisplayHeight / 200.0f;
        } else {
            // 端末機のアスペクト比が大きい=縦長の場合
            DisplayWidth = MustWidth;
            DisplayHeight = MustWidth * DeviceAspect;
            if ( DisplayHeight > MaxHeight ) {
                DisplayHeight = MaxHeight;
            }
            DisplayAspect = DisplayHeight / DisplayWidth;
            ChangeAspect = DisplayAspect / DeviceAspect;
            // 画面の 端末横幅に合わせて表示縦横比に収めるカメラにする（余白はクリアカラーになる）
            selfCamera.rect = new Rect(0.0f, (1.0f - ChangeAspect) * 0.5f, 1.0f, ChangeAspect);
            selfCamera.orthographicSize = DisplayHeight / 200.0f;
        }
        // Only this component is removed; the camera keeps its rect and size, and the static
        // values remain set.
        Destroy(this);
    }
}
