using UnityEngine;

// チュートリアルの説明ウィンドウ(開閉の拡大と色はTutorialが行う)
public class Window : MonoBehaviour
{
}
