/*
 * Builds six language tables of interface text, each keyed by short identifiers, then in Awake
 * picks one from the device's system language and publishes it through the static Strings field,
 * which other scripts index directly, as LvlItem does with Localizations.Strings["loading"].
 * SetStrings must run before the selection, because the per-language fields are only created
 * there. Some entries embed Game.TipPrice, GameSettings.playStoreURL and the version constant, so
 * their text is fixed at the moment SetStrings runs. Any language without its own branch falls
 * back to English.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each instance rebuilds all six tables and reassigns the shared Strings in its own Awake, so if
/// several instances exist, the last one to wake decides which table every other script sees.
/// </summary>
public class Localizations : MonoBehaviour {

	private const string version = "1.20";

	/// <summary>
	/// Holds a reference to one of the instance tables below, not a copy, so changes to that table
	/// show through here. It stays null until some Localizations Awake has run, and indexing it
	/// before then throws a NullReferenceException. Because it is static, it keeps its value across
	/// scene loads such as the one LvlItem starts.
	/// </summary>
	public static Dictionary<string, string> Strings;
	/// <summary>
	/// Per-language tables filled by SetStrings. All six receive the same keys, so a key read
	/// through Strings works whichever language was chosen. A key missing from the chosen table
	/// makes the indexer throw KeyNotFoundException rather than return a default.
	/// </summary>
	public Dictionary<string, string> StringsEN;
	public Dictionary<string, string> StringsRU;
	public Dictionary<string, string> StringsUA;
	public Dictionary<string, string> StringsPL;
	public Dictionary<string, string> StringsES;
	public Dictionary<string, string> StringsPT;

	/// <summary>
	/// Unity runs Awake on objects present at scene load before any Start, so scripts that read
	/// Strings from their Start or later find it set when they are loaded in the same scene as this
	/// object.
	/// </summary>
	void Awake () {	
		// Writes the detected SystemLanguage value to the Unity console, showing exactly what the
		// comparisons below receive.
		Debug.Log(Application.systemLanguage);
		// Must come before the branches: the Strings fields are null until this call creates them,
		// and selecting a null field would leave every later lookup failing.
		SetStrings ();
		// Compares the enum's name as text. For example, SystemLanguage.Ukrainian gives
		// "Ukrainian" and selects StringsUA. The branches are exclusive, so the first match wins.
		if (Application.systemLanguage.ToString() == "Ukrainian") {
			Strings = StringsUA;
		} else if (Application.systemLanguage.ToString() == "Russian") {
			Strings = StringsRU;
		} else if (Application.systemLanguage.ToString() == "Polish") {
			Strings = StringsPL;
		} else if (Application.systemLanguage.ToString() == "Spanish") {
			Strings = StringsES;
		} else if (Application.systemLanguage.ToString() == "Portuguese" || Application.systemLanguage.ToString() == "Brazilian") {
			Strings = StringsPT;
		} else {
			Strings = StringsEN;
		}
	}

	/// <summary>
	/// Creates fresh dictionaries on every call and replaces any earlier ones. Dictionary.Add
	/// throws ArgumentException on a repeated key, so a key listed twice within one block stops
	/// Awake before Strings is assigned.
	/// </summary>
	void SetStrings() {
		// Russian table. All six blocks list their keys in the same order, which makes it easy to
		// check that a new key has been added to each one.
		StringsRU = new Dictionary<string, string> ();
		// tutStep1 to tutStep3 are numbered keys, so a caller that builds the key from a step
		// number needs every step present in each table.
		StringsRU.Add ("tutStep1", "Чтобы пройти уровень необходимо подключить все дома к электростанции");
		StringsRU.Add ("tutStep2", "Нажмите на элемент чтобы изменить его положение. Подключенные элементы обозначаются жёлтым цветом");
		StringsRU.Add ("tutStep3", "Если вы запутались, вы можете воспользоваться подсказкой. Нажмите и удерживайте на элементе, чтобы установить его в правильную позицию за монеты");
		// The concatenation reads Game.TipPrice once, right now. If the price changes later, this
		// text keeps showing the old number until SetStrings runs again.
		StringsRU.Add ("tipAbout", "Открыть элемент за " + Game.TipPrice);
		// Asks the same question as tipAbout, but without the price.
		StringsRU.Add ("tutTipAbout", "Открыть элемент?");
		StringsRU.Add ("lvlComplete", "Уровень пройден!");
		StringsRU.Add ("turnOffAd", "Отключить рекламу W");
		StringsRU.Add ("turnOffAdShort", "Отключить рекламу");
		StringsRU.Add ("adTurnedOff", "Реклама отключена");
		StringsRU.Add ("store", "Магазин");
		// hardAbout and help2 carry the same description. help1 to help3 begin with "- ", while
		// the matching about entries do not.
		StringsRU.Add ("hardAbout", "Пакет Без границ - края поля соединены. Вы можете передавать электричество через границы поля");
		StringsRU.Add ("invisAbout", "Пакет Невидимый - пустые клетки на самом деле не пустые, не подключенные элементы невидимы. Начинайте решать уровень от электростанции");
		// rateHeader, rateNotNow and rateDo provide a prompt and its two button captions.
		// adsHeader and adsDo below do the same for turning ads off.
		StringsRU.Add ("rateHeader", "Понравилась игра? Оцени!");
		StringsRU.Add ("rateNotNow", "Не сейчас");
		StringsRU.Add ("rateDo", "Оценить");
		StringsRU.Add ("adsHeader", "Надоела реклама? Отключите её навсегда!");
		StringsRU.Add ("adsDo", "Отключить");
		StringsRU.Add ("name", "Подключи дома");
		// The version constant is appended after the localized game name and a space.
		StringsRU.Add ("version", "Подключи дома " + version);
		// Credit entries embed bracketed tags and a \n line break. This class stores them as they
		// are and does not interpret them.
		StringsRU.Add ("programmer", "[004F6A]Программирование:[-] \n[BD3922]Иван Петренко");
		StringsRU.Add ("art", "[004F6A]Графика:[-] \n[BD3922]Олег Коваль, Павел Мельник, Иван Петренко");
		StringsRU.Add ("sound", "[004F6A]Звук и музыка:[-] \n[BD3922]Chris Hale, Djsample");
		StringsRU.Add ("levels", "[004F6A]Дизайн уровней:[-] \n[BD3922]Анна Ткач, Иван Петренко");
		StringsRU.Add ("testing", "[004F6A]Тестирование:[-] \n[BD3922]Анна Ткач, Роман Шевчук");
		// lvl and diff end with a space, so a value appended directly after them stays separated.
		// For example, appending 5 to the English entry gives "Level: 5".
		StringsRU.Add ("lvl", "Уровень: ");
		StringsRU.Add ("diff", "Сложность: ");
		StringsRU.Add ("credits", "Авторы");
		StringsRU.Add ("exit", "Нажмите еще раз, чтобы выйти");
		// Read by LvlItem.OnStartLvl and shown on the loading label while the game scene loads.
		StringsRU.Add ("loading", "Загрузка...");
		StringsRU.Add ("help1", "- Чтобы воспользоваться подсказкой, нажмите и удерживайте на элементе, тогда Вы сможете установить его в правильную позицию");
		StringsRU.Add ("help2", "- Пакет Без границ - края поля соединены. Вы можете передавать электричество через границы поля");
		StringsRU.Add ("help3", "- Пакет Невидимый - пустые клетки на самом деле не пустые, не подключенные элементы невидимы. Начинайте решать уровень вокруг электростанции");
		// Built from GameSettings.playStoreURL when SetStrings runs. A \n and a hashtag line
		// follow it, so the URL sits between the message and the tags.
		StringsRU.Add ("shareText", "Я играю в головоломку \"Подключи дома\", и мне нравится! Рекомендую. Скачать можно на Google Play " + GameSettings.playStoreURL + " \n#ПодключиДома#powerline#игра#головоломка#андроид#android");
		// The three package names pair with the hardAbout and invisAbout descriptions above. Only
		// the classic package has no description entry.
		StringsRU.Add ("classicPackage", "Пакет Классический");
		StringsRU.Add ("hardPackage", "Пакет Без границ");
		StringsRU.Add ("invisPackage", "Пакет Невидимый");
		// adtext and adplaytext provide a promotion line and its button caption.
		StringsRU.Add ("adtext", "Попробуйте нашу новую головоломку!");
		StringsRU.Add ("adplaytext", "Играть сейчас");
		// animEnabled holds the action that turns animation off, and animDisabled the action that
		// turns it on. The key names the current state, and the text names the toggle that leaves
		// it.
		StringsRU.Add ("animEnabled", "Отключить анимацию");
		StringsRU.Add ("animDisabled", "Включить анимацию");


		// Ukrainian table, with the same keys in the same order as the Russian one.
		StringsUA = new Dictionary<string, string> ();
		StringsUA.Add ("tutStep1", "Щоб пройти рівень потрібно підключити всі будинки до електростанції");
		StringsUA.Add ("tutStep2", "Натисніть на елемент щоб змінити його положення. Підключені елементи позначені жовтим кольором");
		StringsUA.Add ("tutStep3", "Якщо ви заплутались, ви можете скористатися підказкою. Натисніть та утримуйте на елементі, щоб встановити його в правильне положення за монети");
		// As in every table, the tip price is captured at build time.
		StringsUA.Add ("tipAbout", "Відкрити елемент за " + Game.TipPrice);
		StringsUA.Add ("tutTipAbout", "Відкрити елемент?");
		StringsUA.Add ("lvlComplete", "Рівень пройдено!");
		StringsUA.Add ("turnOffAd", "Відключити рекламу ");
		StringsUA.Add ("turnOffAdShort", "Відключити рекламу");
		StringsUA.Add ("adTurnedOff", "Реклама відключена");
		StringsUA.Add ("store", "Магазин");
		StringsUA.Add ("hardAbout", "Пакет Без меж - краї поля з'єднані. Ви можете передавати електрику через границі поля");
		StringsUA.Add ("invisAbout", "Пакет Невидимий - порожні клітинки насправді не порожні, не підключеному елементи невидимі. Починайте проходити рівень навколо електростанції");
		StringsUA.Add ("rateHeader", "Сподобалася гра? Оціни!");
		StringsUA.Add ("rateNotNow", "Не зараз");
		StringsUA.Add ("rateDo", "Оцінити");
		StringsUA.Add ("adsHeader", "Набридла реклама? Відключіть її назавжди!");
		StringsUA.Add ("adsDo", "Відключити");
		StringsUA.Add ("name", "Підключи будинки");
		StringsUA.Add ("version", "Підключи будинки " + version);
		StringsUA.Add ("programmer", "[004F6A]Програмування:[-] \n[BD3922]Іван Петренко");
		StringsUA.Add ("art", "[004F6A]Графіка:[-] \n[BD3922]Олег Коваль, Павло Мельник, Іван Петренко");
		StringsUA.Add ("sound", "[004F6A]Звук та музика:[-] \n[BD3922]Chris Hale, Djsample");
		StringsUA.Add ("levels", "[004F6A]Дизайн рівнів:[-] \n[BD3922]Іван Петренко, Анна Ткач");
		StringsUA.Add ("testing", "[004F6A]Тестування:[-] \n[BD3922]Анна Ткач, Роман Шевчук");
		StringsUA.Add ("lvl", "Рівень: ");
		StringsUA.Add ("diff", "Складність: ");
		StringsUA.Add ("credits", "Автори");
		StringsUA.Add ("exit", "Натисніть ще раз , щоб вийти");
		StringsUA.Add ("loading", "Завантаження...");
		StringsUA.Add ("help1", "- Щоб скористатися підказкою, натисніть і утримуйте на елементі, тоді Ви зможете встановити його в правильну позицію");
		StringsUA.Add ("help2", "- Пакет Без меж - краї поля з'єднані. Ви можете передавати електрику через границі поля");
		StringsUA.Add ("help3", "- Пакет Невидимий - порожні клітинки насправді не порожні, не підключеному елементи невидимі. Починайте проходити рівень від електростанції");
		// The Ukrainian share text reuses the Russian-language hashtag line unchanged after the
		// URL.
		StringsUA.Add ("shareText", "Я граю в головоломку \"Підключи будинки\", і мені подобається! Рекомендую. Завантажити можна на Google Play " + GameSettings.playStoreURL + " \n#ПодключиДома#powerline#игра#головоломка#андроид#android");
		StringsUA.Add ("classicPackage", "Пакет Класичний");
		StringsUA.Add ("hardPackage", "Пакет Без меж");
		StringsUA.Add ("invisPackage", "Пакет Невидимий");
		StringsUA.Add ("adtext", "Спробуйте нашу нову головоломку!");
		StringsUA.Add ("adplaytext", "Грати зараз");
		StringsUA.Add ("animEnabled", "Вимкнути анімацію");
		StringsUA.Add ("animDisabled", "Увімкнути анімацію");

		// English table. Awake also falls back to it for any language it does not match, so every
		// key must exist here.
		StringsEN = new Dictionary<string, string> ();
		StringsEN.Add ("tutStep1", "To complete the level you have to connect all homes to the power station");
		StringsEN.Add ("tutStep2", "Tap on the element to change its position. Connected elements become yellow");
		StringsEN.Add ("tutStep3", "If you have difficulties in the level, you can use a hint. Tap and hold on the element to set it in correct position for coins");
		StringsEN.Add ("tipAbout", "Open the element for " + Game.TipPrice);
		StringsEN.Add ("tutTipAbout", "Open the element?");
		StringsEN.Add ("lvlComplete", "Level complete!");
		StringsEN.Add ("turnOffAd", "Disable ads ");
		StringsEN.Add ("turnOffAdShort", "Disable ads");
		StringsEN.Add ("adTurnedOff", "Ads is disabled");
		StringsEN.Add ("store", "Shop");
		StringsEN.Add ("hardAbout", "No borders Pack - the field edges are connected. You can transmit electricity through the field boundaries");
		StringsEN.Add ("invisAbout", "Invisible Pack - empty cells are not really empty, not connected elements are invisible. Begin to solve the level around the power station");
		StringsEN.Add ("rateHeader", "Do  you like the game? Rate it!");
		StringsEN.Add ("rateNotNow", "Not now");
		StringsEN.Add ("rateDo", "Rate");
		StringsEN.Add ("adsHeader", "Tired of ads? Disable them forever!");
		StringsEN.Add ("adsDo", "Disable");
		// name and version are separate entries, so a change to the title has to be made in both.
		StringsEN.Add ("name", "Powerline");
		StringsEN.Add ("version", "Power line " + version);
		StringsEN.Add ("programmer", "[004F6A]Programming:[-] \n[BD3922]Ivan Petrenko");
		StringsEN.Add ("art", "[004F6A]Graphics:[-] \n[BD3922]Oleh Koval, Pavlo Melnyk, Ivan Petrenko");
		StringsEN.Add ("sound", "[004F6A]Sound and Music:[-] \n[BD3922]Chris Hale, Djsample");
		StringsEN.Add ("levels", "[004F6A]Level desing:[-] \n[BD3922]Anna Tkach, Ivan Petrenko");
		StringsEN.Add ("testing", "[004F6A]Testing:[-] \n[BD3922]Anna Tkach, Roman Shevchuk");
		StringsEN.Add ("lvl", "Level: ");
		StringsEN.Add ("diff", "Difficulty: ");
		StringsEN.Add ("credits", "Credits");
		StringsEN.Add ("exit", "Press again to exit");
		StringsEN.Add ("loading", "Loading...");
		// Same hint instruction as tutStep3, without the mention of coins.
		StringsEN.Add ("help1", "- To use a hint, tap and hold on the element to set it in correct position");
		StringsEN.Add ("help2", "- No borders Pack - the field edges are connected. You can transmit electricity through the field boundaries");
		StringsEN.Add ("help3", "- Invisible Pack - empty cells are not really empty, not connected elements are invisible. Begin to solve the level around the power station");
		// The English, Polish, Spanish and Portuguese share texts all end with the same English
		// hashtag line.
		StringsEN.Add ("shareText", "I really enjoy playing puzzle \"Powerline\". I highly recommend you download it on Google Play: " + GameSettings.playStoreURL + " \n#powerline#game#puzzle#android");
		StringsEN.Add ("classicPackage", "Classic Pack");
		StringsEN.Add ("hardPackage", "No borders Pack");
		StringsEN.Add ("invisPackage", "Invisible Pack");
		StringsEN.Add ("adtext", "Try our new puzzle game!");
		StringsEN.Add ("adplaytext", "Play now");
		StringsEN.Add ("animEnabled", "Disable animation");
		StringsEN.Add ("animDisabled", "Enable animation");

		// Polish table, with the same keys as the others.
		StringsPL = new Dictionary<string, string> ();
		StringsPL.Add ("tutStep1", "Aby ukończyć poziom należy podłączyć wszystkie domy do elektrowni");
		StringsPL.Add ("tutStep2", "Naciśnij element, aby zmienić jego położenie. Elementy podłączeniowe stają się żółte");
		StringsPL.Add ("tutStep3", "Jeśli masz trudności, można skorzystać z podpowiedzi. Wciśnij i przytrzymaj element, aby ustawić go w odpowiedniej pozycji za monety");
		StringsPL.Add ("tipAbout", "Otworzyć element za " + Game.TipPrice);
		StringsPL.Add ("tutTipAbout", "Otworzyć element?");
		StringsPL.Add ("lvlComplete", "Poziom zakończony!");
		StringsPL.Add ("turnOffAd", "Wyłączyć reklamy ");
		StringsPL.Add ("turnOffAdShort", "Wyłączyć reklamy");
		StringsPL.Add ("adTurnedOff", "Reklamy wyłączone");
		StringsPL.Add ("store", "Sklep");
		StringsPL.Add ("hardAbout", "Pakiet Bez granic - krawędzie dziedzinie są podłączone. Można przesyłać energię elektryczną przez granice pól");
		StringsPL.Add ("invisAbout", "Pakiet Niewidzialny - puste komórki nie są naprawdę pusty, nie połączone elementy są niewidoczne. Rozpocznij rozwiązać poziom wokół elektrowni");
		StringsPL.Add ("rateHeader", "Lubisz grę? Oceń!");
		StringsPL.Add ("rateNotNow", "Nie teraz");
		StringsPL.Add ("rateDo", "Ocenić");
		StringsPL.Add ("adsHeader", "Zmęczeni reklamami? Wyłącz je na zawsze!");
		StringsPL.Add ("adsDo", "Wyłączyć");
		StringsPL.Add ("name", "Łączenie domów");
		StringsPL.Add ("version", "Łączenie domów " + version);
		StringsPL.Add ("programmer", "[004F6A]Programowanie:[-] \n[BD3922]Ivan Petrenko");
		StringsPL.Add ("art", "[004F6A]Grafika:[-] \n[BD3922]Oleh Koval, Pavlo Melnyk, Ivan Petrenko");
		StringsPL.Add ("sound", "[004F6A]Dźwięk i muzyka:[-] \n[BD3922]Chris Hale, Djsample");
		StringsPL.Add ("levels", "[004F6A]Projektowanie poziomów:[-] \n[BD3922]Ivan Petrenko, Anna Tkach");
		StringsPL.Add ("testing", "[004F6A]Testowanie:[-] \n[BD3922]Anna Tkach, Roman Shevchuk");
		StringsPL.Add ("lvl", "Poziom: ");
		StringsPL.Add ("diff", "Trudność: ");
		StringsPL.Add ("credits", "Autorzy");
		StringsPL.Add ("exit", "Naciśnij ponownie, aby wyjść");
		// The loading text shown by LvlItem during a scene change.
		StringsPL.Add ("loading", "Załadunek...");
		StringsPL.Add ("help1", "- Aby skorzystać z podpowiedzi wciśnij i przytrzymaj element, aby ustawić go w odpowiedniej pozycji");
		StringsPL.Add ("help2", "- Pakiet Bez granic - krawędzie dziedzinie są podłączone. Można przesyłać energię elektryczną przez granice pól");
		StringsPL.Add ("help3", "- Pakiet Niewidzialny - puste komórki nie są naprawdę pusty, nie połączone elementy są niewidoczne. Rozpocznij rozwiązać poziom wokół elektrowni");
		StringsPL.Add ("shareText", "Bardzo lubię grać puzzle \"Łączenie domów\". Gorąco polecam go pobrać z Google Play: " + GameSettings.playStoreURL + " \n#powerline#game#puzzle#android");
		StringsPL.Add ("classicPackage", "Pakiet Klasyczny");
		StringsPL.Add ("hardPackage", "Pakiet Bez granic");
		StringsPL.Add ("invisPackage", "Pakiet Niewidzialny");
		StringsPL.Add ("adtext", "Wypróbuj naszą nową grę!");
		StringsPL.Add ("adplaytext", "Zagraj teraz");
		StringsPL.Add ("animEnabled", "Wyłączyć animację");
		StringsPL.Add ("animDisabled", "Włączyć animację");

		// Spanish table, with the same keys as the others.
		StringsES = new Dictionary<string, string> ();
		StringsES.Add ("tutStep1", "Para pasar de nivel, es necesario todos los casas conectar a la central electrica");
		StringsES.Add ("tutStep2", "Haga clic en el elemento para cambiar su posicion. Los elementos conectados se indican en amarillo");
		StringsES.Add ("tutStep3", "Si tienes dificultades en el nivel puede tomar una ayuda. Presione y mantenga presionado en el elemento para establecer su posicion correcta por monedas");
		StringsES.Add ("tipAbout", "Abrir el elemento por " + Game.TipPrice);
		StringsES.Add ("tutTipAbout", "¿Abrir el elemento?");
		StringsES.Add ("lvlComplete", "El nivel se pasa!");
		StringsES.Add ("turnOffAd", "Desactivar los anuncios ");
		StringsES.Add ("turnOffAdShort", "Desactivar los anuncios");
		StringsES.Add ("adTurnedOff", "Anuncios está desactivada");
		StringsES.Add ("store", "La tienda");
		StringsES.Add ("hardAbout", "Paquete Sin fronteras - los bordes del campo estan conectadas. Puede transmitir electricidad a través de los límites del campo");
		StringsES.Add ("invisAbout", "Paquete Invisible - las celdas vacías no están realmente vacías, los elementos no conectados son invisibles. Comienza a resolver el nivel alrededor de la central eléctrica");
		StringsES.Add ("rateHeader", "Gusta el juego? Vota!");
		StringsES.Add ("rateNotNow", "Ahora no");
		StringsES.Add ("rateDo", "Evaluar");
		StringsES.Add ("adsHeader", "Cansado de la anuncios? Apagarlo para siempre!");
		StringsES.Add ("adsDo", "Desactivar");
		StringsES.Add ("name", "Сonecte casas");
		StringsES.Add ("version", "Сonecte casas " + version);
		StringsES.Add ("programmer", "[004F6A]La programacion:[-] \n[BD3922]Ivan Petrenko");
		StringsES.Add ("art", "[004F6A]Los graficos:[-] \n[BD3922]Oleh Koval, Pavlo Melnyk, Ivan Petrenko");
		StringsES.Add ("sound", "[004F6A]El sonido y la musica:[-] \n[BD3922]Chris Hale, Djsample");
		StringsES.Add ("levels", "[004F6A]Diseño de niveles:[-] \n[BD3922]Ivan Petrenko, Anna Tkach");
		StringsES.Add ("testing", "[004F6A]La prueba:[-] \n[BD3922]Anna Tkach, Roman Shevchuk");
		StringsES.Add ("lvl", "El nivel: ");
		StringsES.Add ("diff", "La complejidad: ");
		StringsES.Add ("credits", "Los autores");
		StringsES.Add ("exit", "Presione nuevamente para salir");
		StringsES.Add ("loading", "Cargando...");
		StringsES.Add ("help1", "- Para utilizar una ayuda, presione y mantenga presionado en el elemento para establecer su posicion correcta");
		StringsES.Add ("help2", "- Paquete Sin fronteras - los bordes del campo estan conectadas. Puede transmitir electricidad a través de los límites del campo");
		StringsES.Add ("help3", "- Paquete Invisible - las celdas vacías no están realmente vacías, los elementos no conectados son invisibles. Comienza a resolver el nivel alrededor de la central eléctrica");
		// The escaped quotes keep the game title quoted inside the literal. The URL is
		// concatenated exactly as in the other tables.
		StringsES.Add ("shareText", "Realmente disfruto jugando un rompecabezas \"Сonecte casas\". Le recomiendo que lo descargue en Google Play: " + GameSettings.playStoreURL + " \n#powerline#game#puzzle#android");
		StringsES.Add ("classicPackage", "Paquete Clásico");
		StringsES.Add ("hardPackage", "Paquete Sin fronteras");
		StringsES.Add ("invisPackage", "Paquete Invisible");
		StringsES.Add ("adtext", "Pruebe nuestro nuevo juego de puzzle!");
		StringsES.Add ("adplaytext", "Jugar ahora");
		StringsES.Add ("animEnabled", "Desactivar la animación");
		StringsES.Add ("animDisabled", "Habilitar la animación");


		// Portuguese table, selected by Awake for both the Portuguese and the Brazilian language
		// names.
		StringsPT = new Dictionary<string, string> ();
		StringsPT.Add ("tutStep1", "Para passar de nivel você precisa conectar todas as casas para a estacao de energia");
		StringsPT.Add ("tutStep2", "Clique em um item para alterar a sua posicao. Elementos conectados sao indicados em amarelo");
		StringsPT.Add ("tutStep3", "Se você tiver dificuldades no nível, voce pode usar a dica. Pressione e segure um item para definir sua posicao correta para monedas");
		StringsPT.Add ("tipAbout", "Abrir um item por " + Game.TipPrice);
		StringsPT.Add ("tutTipAbout", "Abrir um item?");
		StringsPT.Add ("lvlComplete", "O nivel e passado!");
		StringsPT.Add ("turnOffAd", "Desativar anuncios ");
		StringsPT.Add ("turnOffAdShort", "Desativar anúncios");
		StringsPT.Add ("adTurnedOff", "Anúncios desativado");
		StringsPT.Add ("store", "Loja");
		StringsPT.Add ("hardAbout", "Pacote Sem fronteiras - bordas de campo são conectados. Você pode transmitir eletricidade através dos limites do campo");
		StringsPT.Add ("invisAbout", "Pacote Invisível - células vazias não estão realmente vazias, elementos não conectados são invisíveis. Comece a resolver o nível em torno da estação de energia");
		StringsPT.Add ("rateHeader", "Gostou do jogo? Avalie!");
		StringsPT.Add ("rateNotNow", "Nao agora");
		StringsPT.Add ("rateDo", "Avalie");
		StringsPT.Add ("adsHeader", "Cansado de anúncios? Desativá-lo para sempre!");
		StringsPT.Add ("adsDo", "Desativar");
		// Spanish and Portuguese use identical name and version text.
		StringsPT.Add ("name", "Сonecte casas");
		StringsPT.Add ("version", "Сonecte casas " + version);
		StringsPT.Add ("programmer", "[004F6A]Programacao:[-] \n[BD3922]Ivan Petrenko");
		StringsPT.Add ("art", "[004F6A]Graficos:[-] \n[BD3922]Oleh Koval, Pavlo Melnyk, Ivan Petrenko");
		StringsPT.Add ("sound", "[004F6A]Som e musica:[-] \n[BD3922]Chris Hale, Djsample");
		StringsPT.Add ("levels", "[004F6A]Design de níveis:[-] \n[BD3922]Ivan Petrenko, Anna Tkach");
		StringsPT.Add ("testing", "[004F6A]Teste:[-] \n[BD3922]Anna Tkach, Roman Shevchuk");
		StringsPT.Add ("lvl", "Nivel: ");
		StringsPT.Add ("diff", "Complexidade: ");
		StringsPT.Add ("credits", "Os autores");
		StringsPT.Add ("exit", "Pressione novamente para sair");
		StringsPT.Add ("loading", "Carregando...");
		StringsPT.Add ("help1", "- Para usar uma ajuda, pressione e segure o item para definir a sua posição correta");
		StringsPT.Add ("help2", "- Pacote Sem fronteiras - bordas de campo são conectados. Você pode transmitir eletricidade através dos limites do campo");
		StringsPT.Add ("help3", "- Pacote Invisível - células vazias não estão realmente vazias, elementos não conectados são invisíveis. Comece a resolver o nível em torno da estação de energia");
		StringsPT.Add ("shareText", "Eu realmente gosto de jogar um quebra-cabeça \"Сonecte casas\". Eu recomendo que você faça o download no Google Play: " + GameSettings.playStoreURL + " \n#powerline#game#puzzle#android");
		StringsPT.Add ("classicPackage", "Pacote Clássico");
		StringsPT.Add ("hardPackage", "Pacote Sem fronteiras");
		StringsPT.Add ("invisPackage", "Pacote Invisível");
		StringsPT.Add ("adtext", "Experimente o nosso novo jogo de quebra-cabeça!");
		StringsPT.Add ("adplaytext", "Jogar agora");
		// Last table built. Once SetStrings returns, all six fields are non-null and Awake can
		// choose among them.
		StringsPT.Add ("animEnabled", "Desligue animação");
		StringsPT.Add ("animDisabled", "Ativar animação");
	}
}
