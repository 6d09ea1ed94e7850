// Stand-in for the preview's HTML renderer (Internet Explorer's engine on Windows), which Mono cannot have here.
// Mono's WebBrowser loads it as its "webkit" engine (MONO_BROWSER_ENGINE=webkit, mono-webkit.dll on MONO_PATH).
// It draws nothing: it reads the file it is sent to, raises the load events, and answers the DOM calls
// from the elements with an id in that file. Members that nobody calls throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

#pragma warning disable 67

namespace Mono.WebKit
{
	public class WebBrowser : IWebBrowser, INavigation
	{
		private SynchronizationContext context;
		private Document document;
		private string uri;

		/// <summary>
		/// Load creates no view here and ignores the handle and size; it only keeps a
		/// synchronization context for Go to post to. With the base SynchronizationContext, as when
		/// no UI context is current, Post runs Open on a thread-pool thread, so the load events
		/// then arrive off the UI thread.
		/// </summary>
		public bool Load(IntPtr handle, int width, int height)
		{
			context = SynchronizationContext.Current ?? new SynchronizationContext();
			return true;
		}

		/// <summary>
		/// These do nothing in this stub, as there is no view to size, show or focus.
		/// </summary>
		public void Shutdown() { }
		public void Resize(int width, int height) { }
		public void Activate() { }
		public void Deactivate() { }
		public void FocusIn(FocusOption focus) { }
		public void FocusOut() { }

		public IDocument Document { get { return document; } }
		public INavigation Navigation { get { return this; } }

		// Navigate returns before the page loads, as in a real browser.
		public void Go(string url)
		{
			string address = new Uri(url).AbsoluteUri;
			context.Post(delegate { Open(address); }, null);
		}

		// Mono's Refresh drops the document before it reloads, and the wizard reads it right after:
		// the reload is done at once, so that the document is there again, as it stays in IE.
		// Mono also refreshes whenever a dialog disables the form, before any page is loaded.
		public void Reload(ReloadOption option)
		{
			if (uri != null)
				Open(uri);
		}

		private void Open(string address)
		{
			if (LoadStarted != null)
				LoadStarted(this, new LoadStartedEventArgs(address, ""));
			uri = address;
			// The address is read as a local file and never fetched, so an http address has only
			// its path read from disk; scripts, styles and linked resources are not loaded.
			document = new Document(File.ReadAllText(new Uri(address).LocalPath));
			if (LoadCommited != null)
				LoadCommited(this, new LoadCommitedEventArgs(address));
			if (LoadFinished != null)
				LoadFinished(this, new LoadFinishedEventArgs(address));
		}

		public event LoadStartedEventHandler LoadStarted;
		public event LoadCommitedEventHandler LoadCommited;
		public event LoadFinishedEventHandler LoadFinished;
		/// <summary>
		/// Only LoadStarted, LoadCommited and LoadFinished are ever raised in this stub; alerts,
		/// progress, status, navigation requests and input events never fire, unlike in a browser
		/// that shows the page.
		/// </summary>
		public event AlertEventHandler Alert;
		public event ContextMenuEventHandler ContextMenuShown;
		public event CreateNewWindowEventHandler CreateNewWindow;
		public event EventHandler Focus;
		public event NodeEventHandler KeyDown;
		public event NodeEventHandler KeyPress;
		public event NodeEventHandler KeyUp;
		public event NodeEventHandler MouseClick;
		public event NodeEventHandler MouseDoubleClick;
		public event NodeEventHandler MouseDown;
		public event NodeEventHandler MouseEnter;
		public event NodeEventHandler MouseLeave;
		public event NodeEventHandler MouseMove;
		public event NodeEventHandler MouseUp;
		public event NavigationRequestedEventHandler NavigationRequested;
		public event ProgressChangedEventHandler ProgressChanged;
		public event SecurityChangedEventHandler SecurityChanged;
		public event StatusChangedEventHandler StatusChanged;

		public bool Initialized { get { throw new NotSupportedException(); } }
		public bool Offline { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IWindow Window { get { throw new NotSupportedException(); } }
		public void ExecuteScript(string script) { throw new NotSupportedException(); }
		public void Render(byte[] data) { throw new NotSupportedException(); }
		public void Render(string html) { throw new NotSupportedException(); }
		public void Render(string html, string uri, string contentType) { throw new NotSupportedException(); }

		public bool Back() { throw new NotSupportedException(); }
		public bool Forward() { throw new NotSupportedException(); }
		public void Go(int index) { throw new NotSupportedException(); }
		public void Go(int index, bool relative) { throw new NotSupportedException(); }
		public void Go(string url, LoadFlags flags) { throw new NotSupportedException(); }
		public void Home() { throw new NotSupportedException(); }
		public void Reload() { throw new NotSupportedException(); }
		public void Stop() { throw new NotSupportedException(); }
		public bool CanGoBack { get { throw new NotSupportedException(); } }
		public bool CanGoForward { get { throw new NotSupportedException(); } }
		public int HistoryCount { get { throw new NotSupportedException(); } }
	}

	// The elements with an id in a page, found by their start tags.
	internal class Document : Node, IDocument
	{
		private Dictionary<string,Element> elements = new Dictionary<string,Element>();

		public Document(string html)
		{
			// Elements come from a regex over the raw text, not from an HTML parser: a start tag
			// inside a comment or script counts too, and an attribute without a value, such as
			// disabled, is not recorded.
			foreach (Match tag in Regex.Matches(html, @"<(\w+)([^>]*)>"))
			{
				Dictionary<string,string> attributes = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);
				foreach (Match attribute in Regex.Matches(tag.Groups[2].Value, @"([\w-]+)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))"))
					attributes[attribute.Groups[1].Value] = attribute.Groups[2].Value + attribute.Groups[3].Value + attribute.Groups[4].Value;

				string id;
				if (attributes.TryGetValue("id", out id) && !elements.ContainsKey(id))
					elements[id] = new Element(tag.Groups[1].Value.ToUpper(), attributes, InnerHtml(html, tag));
			}
		}

		// The text up to the end tag that closes this start tag; none for an element such as IMG that has no end tag.
		private static string InnerHtml(string html, Match tag)
		{
			int start = tag.Index + tag.Length;
			int depth = 1;
			foreach (Match other in new Regex(@"<(/?)" + tag.Groups[1].Value + @"\b[^>]*>", RegexOptions.IgnoreCase).Matches(html, start))
			{
				depth += other.Groups[1].Value == "/" ? -1 : 1;
				if (depth == 0)
					return html.Substring(start, other.Index - start);
			}
			return "";
		}

		public IElement GetElementById(string id)
		{
			Element element;
			elements.TryGetValue(id, out element);
			return element;
		}

		public event EventHandler LoadStopped;

		public IAttribute CreateAttribute(string name) { throw new NotSupportedException(); }
		public IElement CreateElement(string tagName) { throw new NotSupportedException(); }
		public IElement GetElement(int x, int y) { throw new NotSupportedException(); }
		public IElementCollection GetElementsByTagName(string id) { throw new NotSupportedException(); }
		public string InvokeScript(string script) { throw new NotSupportedException(); }
		public void Write(string text) { throw new NotSupportedException(); }
		public IElement Active { get { throw new NotSupportedException(); } }
		public string ActiveLinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IElementCollection Anchors { get { throw new NotSupportedException(); } }
		public IElementCollection Applets { get { throw new NotSupportedException(); } }
		public string BackColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string Background { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IElement Body { get { throw new NotSupportedException(); } }
		public string Charset { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string Cookie { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IDocumentType DocType { get { throw new NotSupportedException(); } }
		public IElement DocumentElement { get { throw new NotSupportedException(); } }
		public string Domain { get { throw new NotSupportedException(); } }
		public string ForeColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IElementCollection Forms { get { throw new NotSupportedException(); } }
		public IElementCollection Images { get { throw new NotSupportedException(); } }
		public IDOMImplementation Implementation { get { throw new NotSupportedException(); } }
		public string LinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IElementCollection Links { get { throw new NotSupportedException(); } }
		public IStylesheetList Stylesheets { get { throw new NotSupportedException(); } }
		public string Title { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string Url { get { throw new NotSupportedException(); } }
		public string VisitedLinkColor { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IWindow Window { get { throw new NotSupportedException(); } }
	}

	internal class Element : Node, IElement
	{
		private string tagName;
		private Dictionary<string,string> attributes;
		private string innerHtml;

		public Element(string tagName, Dictionary<string,string> attributes, string innerHtml)
		{
			this.tagName = tagName;
			this.attributes = attributes;
			this.innerHtml = innerHtml;
		}

		public string TagName { get { return tagName; } }
		/// <summary>
		/// Setting InnerHTML only stores the string and nothing is reparsed, so an element with an
		/// id in the new HTML cannot be found by GetElementById, and an enclosing element's
		/// InnerHTML still holds the old text, unlike a browser's DOM.
		/// </summary>
		public string InnerHTML { get { return innerHtml; } set { innerHtml = value; } }
		public string Style { get { return GetAttribute("style") ?? ""; } set { SetAttribute("style", value); } }

		public string GetAttribute(string name)
		{
			string value;
			attributes.TryGetValue(name, out value);
			return value;
		}

		public void SetAttribute(string name, string value)
		{
			attributes[name] = value;
		}

		public IElement AppendChild(IElement child) { throw new NotSupportedException(); }
		public bool HasAttribute(string name) { throw new NotSupportedException(); }
		public void Blur() { throw new NotSupportedException(); }
		public void Focus() { throw new NotSupportedException(); }
		public IElementCollection GetElementsByTagName(string id) { throw new NotSupportedException(); }
		public void ScrollIntoView(bool alignWithTop) { throw new NotSupportedException(); }
		public IElementCollection All { get { throw new NotSupportedException(); } }
		public IElementCollection Children { get { throw new NotSupportedException(); } }
		public int ClientHeight { get { throw new NotSupportedException(); } }
		public int ClientWidth { get { throw new NotSupportedException(); } }
		public Stream ContentStream { get { throw new NotSupportedException(); } }
		public bool Disabled { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string InnerText { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public int OffsetHeight { get { throw new NotSupportedException(); } }
		public int OffsetLeft { get { throw new NotSupportedException(); } }
		public IElement OffsetParent { get { throw new NotSupportedException(); } }
		public int OffsetTop { get { throw new NotSupportedException(); } }
		public int OffsetWidth { get { throw new NotSupportedException(); } }
		public string OuterHTML { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public string OuterText { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public int ScrollHeight { get { throw new NotSupportedException(); } }
		public int ScrollLeft { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public int ScrollTop { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public int ScrollWidth { get { throw new NotSupportedException(); } }
		public int TabIndex { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
	}

	// What documents and elements share as DOM nodes; nobody calls it.
	internal class Node : INode
	{
		public INode AppendChild(INode child) { throw new NotSupportedException(); }
		public void AttachEventHandler(string eventName, Delegate handler) { throw new NotSupportedException(); }
		public void AttachEventHandler(string eventName, EventHandler handler) { throw new NotSupportedException(); }
		public void DetachEventHandler(string eventName, Delegate handler) { throw new NotSupportedException(); }
		public void DetachEventHandler(string eventName, EventHandler handler) { throw new NotSupportedException(); }
		public void FireEvent(string eventName) { throw new NotSupportedException(); }
		public INode InsertBefore(INode newChild, INode refChild) { throw new NotSupportedException(); }
		public INode RemoveChild(INode child) { throw new NotSupportedException(); }
		public INode ReplaceChild(INode newChild, INode oldChild) { throw new NotSupportedException(); }
		public IntPtr AccessibleObject { get { throw new NotSupportedException(); } }
		public IAttributeCollection Attributes { get { throw new NotSupportedException(); } }
		public INodeList ChildNodes { get { throw new NotSupportedException(); } }
		public INode FirstChild { get { throw new NotSupportedException(); } }
		public INode LastChild { get { throw new NotSupportedException(); } }
		public string LocalName { get { throw new NotSupportedException(); } }
		public INode Next { get { throw new NotSupportedException(); } }
		public IDocument Owner { get { throw new NotSupportedException(); } }
		public INode Parent { get { throw new NotSupportedException(); } }
		public INode Previous { get { throw new NotSupportedException(); } }
		public NodeType Type { get { throw new NotSupportedException(); } }
		public string Value { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

		public event NodeEventHandler Click;
		public event NodeEventHandler DoubleClick;
		public event NodeEventHandler KeyDown;
		public event NodeEventHandler KeyPress;
		public event NodeEventHandler KeyUp;
		public event NodeEventHandler MouseDown;
		public event NodeEventHandler MouseEnter;
		public event NodeEventHandler MouseLeave;
		public event NodeEventHandler MouseMove;
		public event NodeEventHandler MouseOver;
		public event NodeEventHandler MouseUp;
		public event NodeEventHandler OnBlur;
		public event NodeEventHandler OnFocus;
	}
}
