/*
 * Wraps XMLParser's node types behind System.Xml-style names. Level data round-trips through the
 * "LevelData" PlayerPrefs key. Save ignores its path argument and writes a Levels root with a
 * Groups count followed by each chapter's XML; Load parses that string back.
 */
using UnityEngine;
using System.Text;

namespace CustomXml {
	public class XmlNode {
		internal XMLNode node;
		public XmlAttribute Attributes;
		
		public XmlNode(XMLNode Node) {
			this.node = Node;
			// Attributes holds the host wrapper, not its node, so it reads whatever node LoadXml
			// or Load assigns later.
			Attributes = new XmlAttribute(this);
		}
		
		public XmlNode() { 
			Attributes = new XmlAttribute(this);
		}
		
		public XmlDocument SelectSingleNode(string path) {
			return new XmlDocument(node.GetNode(path));	
		}
		
		public XmlNodeList SelectNodes(string path) {
			return new XmlNodeList(node.GetNodeList(path));	
		}
	}
	
	public class XmlDocument : XmlNode {
		public XmlDocument(XMLNode node) : base(node) { }
		
		/// <summary>
		/// The node stays null until Load or LoadXml is called.
		/// </summary>
		public XmlDocument() { }
		
		public void LoadXml(string xml) {
			XMLParser parser = new XMLParser();
			node = parser.Parse(xml);
		}
		
		public void Load() {
			XMLParser parser = new XMLParser();
			node = parser.Parse(PlayerPrefs.GetString("LevelData"));
		}
		
		public void Save(string path) {
			StringBuilder xml = new StringBuilder();
			
			xml.Append(
				string.Format("<Levels Groups=\"{0}\" >\n", State.NumberOfGroups)
			);
			
			for (int i=0; i<State.NumberOfGroups; i ++) {
				MainMenuGUI.GetChapterData(i).toXml(ref xml);
			}
			
			xml.Append("</Levels>\n");
			
			PlayerPrefs.SetString("LevelData", xml.ToString());
			PlayerPrefs.Save();
		}
	}
	
	public class XmlNodeList {
		private XMLNodeList nodeList;
		public XmlNodeList(XMLNodeList NodeList) {
			nodeList = NodeList;
		}
		
		public XmlNode this[int index] {
			// Each read wraps the entry in a new XmlNode.
			get { return new XmlNode(nodeList[index]); }
			set { nodeList[index] = value.node; }
		}
	}
	
	public class XmlAttribute {
		public XmlNode host;
		
		public XmlAttribute(XmlNode host) {
			this.host = host;
		}
		
		public bool HasKey(string key) {
			return host.node.ContainsKey(key);
		}
		
		public string this[string key] {
			get { return (string)host.node[key];}
		}
	}
}
