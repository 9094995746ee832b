using UnityEngine;

/// <summary>
/// Faceless FUE для бустов
/// </summary>
public class BoostsFaceFue : MonoBehaviour
{
    /// <summary>
    /// Путь к префабу.
    /// </summary>
    private const string PREFAB_PATH = "UI/BoostFaceFue";

    /// <summary>
    /// Сообщение для клика по кнопке открытия бустов
    /// </summary>
    public const string ClickBoostButtonMessageKey = "ClickBoostButtonMessageKey701";

    /// <summary>
    /// Ссылка на якорь
    /// </summary>
    public UIAnchor DialogAnchor;

    /// <summary>
    /// Позиция для диалога
    /// </summary>
    public Vector2 AnchorForDialog;

    private ChangeAllElementsDepth _depthController;

    /// <summary>
    /// Создаем FUE для бустов
    /// </summary>
    public static void Create()
    {
        // Создание экземпляра префаба
        var _object = Instantiate(Resources.Load(BoostsFaceFue.PREFAB_PATH) as GameObject);
        // Parented to the boosts button so the hint moves and scales with it.
        _object.transform.parent = ObjectsManager.ButtonForOpenBoostsMenu.transform;
        _object.transform.localScale = Vector3.one;
        _object.transform.localPosition = Vector3.zero;
    }

    // Use this for initialization
    void Start()
    {
        // Подписываемся на событие о нажатии кнопки по открытию бустов
        Messenger.AddListener(ClickBoostButtonMessageKey, ClickOpenBoost);
        // Camera and grid input stay off while the hint is open and are not turned back on in this
        // class.
        ObjectsManager.CameraController.ControllEnabled = false;
        ObjectsManager.GridController.EnableControl = false;
        // Задаем сообщение, срабатывающее при нажатии кнопки.
        ObjectsManager.ButtonForOpenBoostsMenu.messageForClick = ClickBoostButtonMessageKey;
        // Организуем переключение слоев анимированных объектов в сцене.
        _depthController = ObjectsManager.ButtonForOpenBoostsMenu.gameObject.GetComponent<ChangeAllElementsDepth>();
        // Lifts the button above other layers so it stays visible and clickable; OnDestroy
        // restores it.
        _depthController.ChangeDepth(12000);
        // Stops gauge timers while the hint waits for the click.
        ParamsManager.NeedTimers = false;
        // Настраиваем позиции и родительть для объекта, который будет привязываться
        DialogAnchor.container = ObjectsManager.ButtonForOpenBoostsMenu.gameObject;
        DialogAnchor.pixelOffset = AnchorForDialog;
        Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
       
        
    }

    /// <summary>
    /// Destroying the object runs OnDestroy, which undoes the depth change and click message.
    /// </summary>
    public void ClickOpenBoost()
    {
        // При открытии окна, уничтожаем объект полностью и все его содержимое.
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Relies on Start having run, since _depthController is set there.
    /// </summary>
    void OnDestroy()
    {
        // Возвращем всем объектам слои на место.
        _depthController.backDepth();
        // Удаляем сообщение, срабатывающее при открытии окна выбора бустов.
        ObjectsManager.ButtonForOpenBoostsMenu.messageForClick = string.Empty;
        // Отписываемся
        Messenger.RemoveListener(ClickBoostButtonMessageKey, ClickOpenBoost);
    }
}
