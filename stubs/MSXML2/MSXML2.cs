// Stand-in for MSXML 4.0 (the MSXML2 COM classes), which is Windows COM and can't be had here.
// It offers the members that Arm4NetTest calls and hands the XML work on to System.Xml.
// Loading is always synchronous; whitespace-only text is dropped, as MSXML does by default.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace MSXML2
{
    public interface IXMLDOMDocument
    {
        bool async { get; set; }

        bool resolveExternals { get; set; }

        bool load(object xmlSource);

        IXMLDOMParseError parseError { get; }

        IXMLDOMElement documentElement { get; }
    }

    public interface IXMLDOMParseError
    {
        int errorCode { get; }

        string reason { get; }
    }

    public interface IXMLDOMElement
    {
        string tagName { get; }

        IXMLDOMNamedNodeMap attributes { get; }

        // the attribute's value, or null when the element has no such attribute
        object getAttribute(string name);

        IXMLDOMNodeList childNodes { get; }

        IXMLDOMNodeList getElementsByTagName(string tagName);
    }

    // Enumerates its nodes; Current is null once they are exhausted, as the COM enumerator gives it.
    public interface IXMLDOMNodeList : IEnumerable
    {
        int length { get; }
    }

    // Enumerates IXMLDOMAttribute.
    public interface IXMLDOMNamedNodeMap : IEnumerable
    {
    }

    public interface IXMLDOMAttribute
    {
        string name { get; }
    }

    public class DOMDocument40Class : IXMLDOMDocument, IXMLDOMParseError
    {
        private XmlDocument document;

        public bool async { get; set; } = true;

        public bool resolveExternals { get; set; } = true;

        public int errorCode { get; private set; }

        public string reason { get; private set; } = "";

        public IXMLDOMParseError parseError
        {
            get { return this; }
        }

        public IXMLDOMElement documentElement
        {
            get { return document == null || document.DocumentElement == null ? null : new DOMElement(document.DocumentElement); }
        }

        // Loads the document from a path or URL; a failure is told by parseError, as MSXML tells it.
        public bool load(object xmlSource)
        {
            document = new XmlDocument();
            document.XmlResolver = resolveExternals ? new XmlUrlResolver() : null;
            try
            {
                document.Load(Convert.ToString(xmlSource));
                errorCode = 0;
                reason = "";
            }
            catch (Exception e)
            {
                document = null;
                errorCode = e.HResult;
                reason = e.Message;
            }
            return errorCode == 0;
        }
    }

    internal class DOMElement : IXMLDOMElement
    {
        private readonly XmlElement element;

        public DOMElement(XmlElement element)
        {
            this.element = element;
        }

        public string tagName
        {
            get { return element.Name; }
        }

        public IXMLDOMNamedNodeMap attributes
        {
            get { return new DOMNodes(element.Attributes); }
        }

        public object getAttribute(string name)
        {
            return element.HasAttribute(name) ? element.GetAttribute(name) : null;
        }

        public IXMLDOMNodeList childNodes
        {
            get { return new DOMNodes(element.ChildNodes); }
        }

        public IXMLDOMNodeList getElementsByTagName(string tagName)
        {
            return new DOMNodes(element.GetElementsByTagName(tagName));
        }
    }

    internal class DOMAttribute : IXMLDOMAttribute
    {
        private readonly XmlAttribute attribute;

        public DOMAttribute(XmlAttribute attribute)
        {
            this.attribute = attribute;
        }

        public string name
        {
            get { return attribute.Name; }
        }
    }

    // A node list or attribute map: elements and attributes come wrapped, other nodes as System.Xml has them.
    internal class DOMNodes : IXMLDOMNodeList, IXMLDOMNamedNodeMap
    {
        private readonly List<object> nodes = new List<object>();

        public DOMNodes(IEnumerable xmlNodes)
        {
            foreach (XmlNode node in xmlNodes)
            {
                if (node is XmlElement)
                    nodes.Add(new DOMElement((XmlElement)node));
                else if (node is XmlAttribute)
                    nodes.Add(new DOMAttribute((XmlAttribute)node));
                else
                    nodes.Add(node);
            }
        }

        public int length
        {
            get { return nodes.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return new Enumerator(nodes);
        }

        private class Enumerator : IEnumerator
        {
            private readonly List<object> nodes;

            private int index = -1;

            public Enumerator(List<object> nodes)
            {
                this.nodes = nodes;
            }

            public object Current
            {
                get { return index >= 0 && index < nodes.Count ? nodes[index] : null; }
            }

            public bool MoveNext()
            {
                if (index < nodes.Count)
                    index++;
                return index < nodes.Count;
            }

            public void Reset()
            {
                index = -1;
            }
        }
    }
}
