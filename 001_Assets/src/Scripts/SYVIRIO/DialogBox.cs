/*
 * Shows a paged dialog whose body lines are typed out one character at a time. Lines are queued
 * through BodyText before Speech opens the box. Update advances a character cursor that printText
 * redraws up to, and each press finishes the page, turns it, or closes the box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SYVIRIO
{
	public class DialogBox : MonoBehaviour, IPointerDownHandler {
		[SerializeField]
		private Image m_portraitImage;
		[SerializeField]
		private Image m_endPointImage;
		[SerializeField]
		private Text m_titleText;
		[SerializeField]
		private Text m_bodyText;
		[SerializeField]
		private int m_maxLinesOnPage;

		private int m_cursor;
		private int m_maxCursor;

		private int m_curPage;
		private int m_maxPage;

		/// <summary>
		/// Each BodyText assignment appends one line, and the list is only emptied when the dialog
		/// closes.
		/// </summary>
		private List<string> m_speechTexts = new List<string> ();

		[SerializeField]
		private float m_speechSpeed;
		private float m_elapsedTime;

		public Action OnClose { get; set; }

		public Sprite PortraitImage {
			set { m_portraitImage.sprite = value; }
		}

		public string TitleText {
			set { m_titleText.text = value; }
		}

		public string BodyText {
			set { m_speechTexts.Add (value); }
		}

		// Update is called once per frame
		void Update () {
			m_elapsedTime += Time.deltaTime;

			if (m_speechSpeed <= m_elapsedTime) {
				// Subtracting keeps the leftover time so the pace stays even, but at most one
				// character is revealed per frame.
				m_elapsedTime -= m_speechSpeed;
				++m_cursor;
				printText ();
			}
		}

		public void Speech() {
			gameObject.SetActive (true);

			setPage (0);

			// This is the last page index: 5 lines with 2 per page gives (5-1)/2 = 2, so pages 0
			// to 2.
			m_maxPage = (m_speechTexts.Count - 1) / m_maxLinesOnPage;

			m_endPointImage.gameObject.SetActive (false);
		}

		private void printText() {
			m_bodyText.text = string.Empty;

			int startLine = getStartLine ();
			int lastLine = getLastLine (startLine);

			int curCursor = 0;
			for (int i = startLine; i < lastLine; ++i) {
				for (int j = 0; j < m_speechTexts[i].Length; ++j) {
					// The cursor counts characters across all lines of the page, newlines
					// excluded, so the reveal can stop mid-line while later lines still get their
					// newline.
					if (curCursor >= m_cursor) {
						break;
					}

					m_bodyText.text += m_speechTexts [i] [j];
					++curCursor;
				}

				m_bodyText.text += "\n";
			}

			m_endPointImage.gameObject.SetActive (m_cursor >= m_maxCursor);
		}

		private int getStartLine () {
			return m_curPage * m_maxLinesOnPage;
		}

		private int getLastLine(int startLine) {
			return Mathf.Min(startLine + m_maxLinesOnPage, m_speechTexts.Count);
		}

		/// <summary>
		/// Counts the characters on the current page, newlines excluded. The end marker shows once
		/// the cursor reaches this count.
		/// </summary>
		private int calsMaxCursor() {
			int startLine = getStartLine ();
			int lastLine = getLastLine (startLine);

			int maxCursor = 0;
			for (int i = startLine; i < lastLine; ++i) {
				maxCursor += m_speechTexts [i].Length;
			}

			return maxCursor;
		}

		private void setPage(int page)
		{
			m_curPage = page;
			m_maxCursor = calsMaxCursor ();
			m_cursor = 0;
		}

		// IPointerDownHandler
		public void OnPointerDown (PointerEventData eventData) {
			// When the last page is fully shown, OnClose runs once and is then cleared so it
			// cannot fire for a later dialog.
			if (m_curPage == m_maxPage && m_cursor >= m_maxCursor) {
				if (null != OnClose) {
					OnClose ();
					OnClose = null;
				}

				m_speechTexts.Clear ();

				gameObject.SetActive (false);
				return;
			}

			int maxCursor = m_maxCursor;
			// A finished page turns to the next one, while an unfinished page is revealed in full
			// at once.
			if (m_cursor >= maxCursor) {
				setPage (m_curPage + 1);
			} else {
				m_cursor = maxCursor;
			}

			printText ();
		}
	}

}
