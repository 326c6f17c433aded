"""Writes the English text of a project's TextId enum as a .resx (run at build time by EnglishText.targets).

Each TextId gets the English that the Localized_Strings designers' "similar to" comments hold for it, else its
name split into words; a text that callers set as a file dialog Filter gets "description|pattern" pairs. Where
callers under the repository root pass the text to string.Format, it gets the {0}... places they fill. An
e-mail address text is an address on this machine. A text the code compares with a tree node's label is that label.
usage: english_text.py <project dir> <repository root> <namespace> <output .resx>
"""
import glob, html, os, re, sys
from xml.sax.saxutils import escape

project_dir, repo_root, namespace, output = sys.argv[1:5]


def sources(root):
    for path in glob.glob(os.path.join(root, "**", "*.cs"), recursive=True):
        parts = path.replace("\\", "/").split("/")
        if "obj" not in parts and "bin" not in parts:
            yield path


def read(path):
    with open(path, encoding="utf-8-sig", errors="replace") as f:
        return f.read()


def text_ids():
    for path in sources(project_dir):
        code = re.sub(r"//[^\n]*|/\*.*?\*/", "", read(path), flags=re.S)
        match = re.search(r"\benum\s+TextId\b[^{]*\{(.*?)\}", code, re.S)
        if match:
            return [m.split("=")[0].strip() for m in match.group(1).split(",") if m.strip()]
    sys.exit("english_text.py: no enum TextId under " + project_dir)


def designer_english():
    english = {}
    pattern = re.compile(r"similar to (.*?)\s*///\s*</summary>.*?internal static string (\w+)", re.S)
    for path in sources(project_dir):
        if "Localized_Strings" in path and path.endswith("Designer.cs"):
            for text, key in pattern.findall(read(path)):
                text = "\n".join(re.sub(r"^\s*///\s?", "", line) for line in text.split("\n")).strip()
                if "[rest of string was truncated]" in text:
                    continue
                english.setdefault(key, html.unescape(text[:-1] if text.endswith(".") else text))
    return english


def argument_count(code, start):
    """Counts the arguments after the first one of the call whose '(' is just before start."""
    depth, count, i, quote = 0, 0, start, None
    while i < len(code):
        c = code[i]
        if quote:
            if c == "\\" and quote == '"':
                i += 1
            elif c == quote:
                quote = None
        elif c in "\"'":
            quote = c
        elif c in "([{":
            depth += 1
        elif c in ")]}":
            if depth == 0:
                return count
            depth -= 1
        elif c == "," and depth == 0:
            count += 1
        i += 1
    return count


def format_places():
    get_text = r"(?:[\w.]+\.)?CoordinatorText\.GetText\(\s*(?:[\w.]+\.)?TextId\.(\w+)\s*\)"
    direct = re.compile(r"Format\(\s*(?:[\w.]+\s*,\s*)?" + get_text)
    assigned = re.compile(r"(\w+)\s*=\s*" + get_text + r"\s*;")
    places = {}
    for path in sources(repo_root):
        code = read(path)
        if namespace not in code:
            continue
        for m in direct.finditer(code):
            places[m.group(1)] = max(places.get(m.group(1), 0), argument_count(code, m.end()))
        for m in assigned.finditer(code):
            later = re.search(r"Format\(\s*" + re.escape(m.group(1)) + r"\s*,", code[m.end():m.end() + 3000])
            if later:
                n = argument_count(code, m.end() + later.end() - 1)
                places[m.group(2)] = max(places.get(m.group(2), 0), n)
    return places


def file_filters():
    """The TextIds that callers set as a file dialog's Filter: they need "description|pattern" pairs."""
    get_text = r"(?:[\w.]+\.)?CoordinatorText\.GetText\(\s*(?:[\w.]+\.)?TextId\.(\w+)\s*\)"
    assigned = re.compile(r"[Ff]ilter\s*=\s*" + get_text)
    return {m.group(1) for path in sources(repo_root) for m in assigned.finditer(read(path))}


def filter_text(name):
    kinds = [w for w in re.findall(r"[A-Z][a-z]+", name) if w.lower() in ("csv", "xml", "txt", "pdf", "jpg", "png", "xls")]
    return "|".join(["%s files (*.%s)|*.%s" % (w.upper(), w.lower(), w.lower()) for w in kinds] + ["All files (*.*)|*.*"])


def words(name):
    parts = re.findall(r"[A-Z]+(?=[A-Z][a-z])|[A-Z]?[a-z]+|[A-Z]+|\d+", name)
    parts = [p if p.isupper() and len(p) > 1 else p.lower() for p in parts]
    return " ".join(parts)[:1].upper() + " ".join(parts)[1:]


english, places, filters = designer_english(), format_places(), file_filters()
# Navigator's expand gate matches the licensed root nodes by these texts; the nodes are labelled with the second ids.
same_text = {"AccessControlText": "ParentNodeAccessPanel", "LogicalViewText": "LabelLogicalViews",
             "WebsiteNavigatorText": "WebsitesConfigDialogTitle"}
entries = []
for key in text_ids():
    key_of_text = same_text.get(key, key)
    text = english.get(key_of_text) or words(key_of_text)
    if key.endswith("EmailAddress"):
        text = "trunav@localhost"
    if key in filters and "|" not in text:
        text = filter_text(key)
    missing = [i for i in range(places.get(key, 0)) if "{%d}" % i not in text]
    if missing:
        text += " " + " ".join("{%d}" % i for i in missing)
    entries.append('  <data name="%s" xml:space="preserve"><value>%s</value></data>' % (key, escape(text)))

resx = """<?xml version="1.0" encoding="utf-8"?>
<root>
  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>
  <resheader name="version"><value>2.0</value></resheader>
  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
%s
</root>
""" % "\n".join(entries)
if not os.path.exists(output) or read(output) != resx:
    os.makedirs(os.path.dirname(output), exist_ok=True)
    with open(output, "w", encoding="utf-8") as f:
        f.write(resx)
