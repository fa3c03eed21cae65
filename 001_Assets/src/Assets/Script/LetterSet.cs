using UnityEngine;
using System.Collections;

public class LetterSet : DisplayUnit
{
	public GameObject LetterPrefab;
	
	private ArrayList letterList = new ArrayList();
	
	//                       ' ' '!' '"' '#' '$' '%' '&' ''' '(' ')' '*' '+' ',' '-' '.' '/' '0' '1' '2' '3' '4' '5' '6' '7' '8' '9' ':' ';' '<' '=' '>' '?' '@' 'A' 'B' 'C' 'D' 'E' 'F' 'G' 'H' 'I' 'J' 'K' 'L' 'M' 'N' 'O' 'P' 'Q' 'R' 'S' 'T' 'U' 'V' 'W' 'X' 'Y' 'Z' '[' '\' ']' '^' '_' '`' 'a' 'b' 'c' 'd' 'e' 'f' 'g' 'h' 'i' 'j' 'k' 'l' 'm' 'n' 'o' 'p' 'q' 'r' 's' 't' 'u' 'v' 'w' 'x' 'y' 'z' '{' '|' '}' '~'
	private int[]				width = {10,10,12,28,28,28,30,10,12,12,22,28,10,28,10,28,28,16,28,28,28,28,28,24,28,28,10,10,24,24,24,28,28,28,28,28,28,28,28,28,28,10,20,28,24,30,28,28,28,28,28,28,28,28,28,30,28,30,28,14,28,14,22,28,12,28,28,28,28,28,28,28,28,10,16,24,12,30,28,28,28,28,24,28,24,28,28,30,26,28,28,16,10,16,22};
	
	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if (CommonController.SystemPause) return;
		
		Display();
	}
	
	public void Initialize(Vector2 position, Vector2 scale, Color color, string message)
	{
		int			j, index, letterSum;
		GameObject	go;
		Letter		lt;
		
		Position = position;
		PositionOffset = new Vector2(0f, 0f);
		// The set itself stays unscaled, and the given scale reaches only the letter spacing and
		// the letters.
		Scale = new Vector2(1f, 1f);
		UnitColor = color;
		Enabled = true;
		
		letterSum = 0;
		for (j = 0; j < message.Length; j++) {
			index = message[j];
			// Characters outside 32–126 add no width and get no glyph.
			if (index >= 32 && index < 127) {
				letterSum += width[index - 32];
			}
		}
		
		// Shifts the start left by half the total advance so the text is centred on position; each
		// glyph advances width/100, e.g. "AB" (28+28) moves 0.28 left and spans 0.56, times
		// scale.x.
		position.x -= ((float)letterSum / 200f) * scale.x;
		
		for (j = 0; j < message.Length; j++) {
			index = (int)message[j];
			if (index >= 32 && index < 127) {
				// Half the width is added before placing and half after, so each letter sits at
				// its own centre.
				position.x += ((float)width[index - 32] / 200) * scale.x;
				
				if (index != 32) {
					go = (GameObject)Instantiate(LetterPrefab);
					lt = go.GetComponent<Letter>();
					// Glyph numbers start at '!' because a space never gets a glyph object.
					lt.Initialize(gameObject, position, scale, color, index - 33);
					letterList.Add(lt);
				}
				
				position.x += ((float)width[index - 32] / 200) * scale.x;
			}
		}
		
		Display();
	}
	
	public void Display()
	{
		transform.localPosition = Position + PositionOffset;
		transform.localScale = Scale;
		
		for (int i = 0; i < letterList.Count; i++) {
			Letter	lt = (Letter)letterList[i];
			lt.SetColor(UnitColor);
		}
	}
	
	public void SetColor(Color color)
	{
		UnitColor = color;
		for (int i = 0; i < letterList.Count; i++) {
			Letter	lt = (Letter)letterList[i];
			lt.SetColor(color);
		}
	}
}
