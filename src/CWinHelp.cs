using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NORROREL;

/// <summary>
/// Окно помощи
/// </summary>
public class CWinHelp : MonoBehaviour {
	/// <summary>
	/// Ссылка на главное меню
	/// </summary>
	public GameObject 	winMainMenu;
	/// <summary>
	/// Ссылка на окно задать вопрос
	/// </summary>
	public GameObject	winHelpAskQuestion;
	/// <summary>
	/// Префаб первого уровня иерархии окна помощи (левый столбец)
	/// </summary>
	public GameObject	prefHelpLevel_0;
	/// <summary>
	/// Префаб второго уровня иерархии окна помощи (средний столбец)
	/// </summary>
	public GameObject	prefHelpLevel_1;
	/// <summary>
	/// Префаб третего уровня иерархии окна помощи (правый столбец)
	/// </summary>
	public GameObject	prefHelpLevel_2;
	/// <summary>
	/// Родительский объект для иерархии окна помощи
	/// </summary>
	public GameObject 	parentObject;

	CHelpGet			help;
	Transform			endObjInHelp;
	List<HelpChapter>	helpChapter;



	void Start() {
		help = FindObjectOfType<CHelpGet>();
		help.GetHelp (HelpGetSuccess, HelpGetError);
		// The first child of parentObject is kept as the last element of the list. PrintHelp
		// detaches it before adding rows and reattaches it afterwards.
		endObjInHelp = parentObject.transform.GetChild(0);
	}

	/// <summary>
	/// A retry stopped by closing the window, or a failure that came while it was closed, is asked
	/// again when it opens, unless the help is loaded or a request is in flight.
	/// </summary>
	void OnEnable() {
		if (help != null && helpChapter == null && !help.IsIOProcess ()) {
			help.GetHelp (HelpGetSuccess, HelpGetError);
		}
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnClickMainMenu ();
		}
	}
	/// <summary>
	/// Обработка кнопки главное меню
	/// </summary>
	public void OnClickMainMenu() {
		winMainMenu.SetActive (true);
		this.gameObject.SetActive (false);
	}
	/// <summary>
	/// Обработка кнопки задать вопрос
	/// </summary>
	public void OnClickAskQuestion() {
		winHelpAskQuestion.SetActive (true);
	}
	/// <summary>
	/// Обработка ответа о получении контента помощи
	/// </summary>
	/// <param name="response">Ответ сервера</param>
	void HelpGetSuccess(BaseJsonRpcResponse response) {
		PrintHelp (((JsonRpcResponseHelpGet)response).Result);
	}
	/// <summary>
	/// Создает и инициализирует иерархию с контентом окна помощи
	/// </summary>
	/// <param name="_helpChapter">Help chapter.</param>
	void PrintHelp(List<HelpChapter> _helpChapter) {
		helpChapter = _helpChapter;
		// Detached here and reattached at the end so that it stays after all generated rows.
		endObjInHelp.SetParent (null);
		foreach (var item in helpChapter) {
			// Siblings are created in reading order: a chapter row, then for each question a
			// question row followed at once by its answer row.
			GameObject prefLevel_0 = Instantiate(prefHelpLevel_0, new Vector3(0,0,0), Quaternion.identity);
			prefLevel_0.transform.SetParent(parentObject.transform);
			prefLevel_0.transform.localScale = new UnityEngine.Vector3(1,1,1);
			List<GameObject> levelChilds = new List<GameObject>();

			foreach (var subItem in item.Question) {
				// creater level_1
				GameObject	prefLevel_1 = Instantiate(prefHelpLevel_1, new Vector3(0,0,0), Quaternion.identity);
				prefLevel_1.transform.SetParent(parentObject.transform);
				prefLevel_1.transform.localScale = new UnityEngine.Vector3(1,1,1);
				levelChilds.Add (prefLevel_1);

				// create level_2
				GameObject	prefLevel_2 = Instantiate(prefHelpLevel_2, new Vector3(0,0,0), Quaternion.identity);
				prefLevel_2.transform.SetParent(parentObject.transform);
				prefLevel_2.transform.localScale = new UnityEngine.Vector3(1,1,1);

				CHelpLevel1 scriptLevel1 = prefLevel_1.GetComponent<CHelpLevel1>();
				// The question and answer rows reference each other. The answer gets the question
				// script and the question gets the answer object.
				prefLevel_2.GetComponent<CHelpLevel2>().Initialized(subItem, scriptLevel1);
				scriptLevel1.Initialized(subItem, prefLevel_2);
			}

			// creater level_0
			prefLevel_0.GetComponent<CHelpLevel0> ().Initialized (item.name, levelChilds);
		}
		endObjInHelp.SetParent (parentObject.transform);
	}
	/// <summary>
	/// Обработка ошибочного ответа от сервера на запрос контента помощи
	/// </summary>
	/// <param name="response">Ответ сервера</param>
	void HelpGetError(BaseJsonRpcResponse response) {
		// Each failure schedules another request after 5 seconds, so requests keep repeating until
		// one succeeds or the window closes; OnEnable asks again when it opens.
		StartCoroutine (ReHelpGet ());
	}
	/// <summary>
	/// Перезапрос на получение контента помощи (при ошибке)
	/// </summary>
	IEnumerator ReHelpGet() {
		yield return new WaitForSeconds (5f);
		help.GetHelp (HelpGetSuccess, HelpGetError);
	}
}
