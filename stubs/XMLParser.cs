// Replacement for the lightweight XML parser the scripts were written against: System.Xml builds the same tree.
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class XMLParser {
	public XMLNode Parse(string content) {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(content);
		XMLNode root = new XMLNode();
		Add(root, doc.DocumentElement);
		return root;
	}

	static void Add(XMLNode parent, XmlElement e) {
		XMLNode node = new XMLNode();
		foreach (XmlAttribute a in e.Attributes) node["@" + a.Name] = a.Value;
		node["_text"] = e.InnerText;
		foreach (XmlNode c in e.ChildNodes) if (c is XmlElement child) Add(node, child);
		XMLNodeList list = parent[e.Name] as XMLNodeList;
		if (list == null) parent[e.Name] = list = new XMLNodeList();
		list.Add(node);
	}
}

public class XMLNode : Hashtable {
	public XMLNode GetNode(string path) {
		return (XMLNode)Walk(path);
	}

	public XMLNodeList GetNodeList(string path) {
		return (XMLNodeList)Walk(path);
	}

	object Walk(string path) {
		object o = this;
		foreach (string s in path.Split('>')) o = o is XMLNode n ? n[s] : ((XMLNodeList)o)[int.Parse(s)];
		return o;
	}
}

public class XMLNodeList : List<XMLNode> {
}
