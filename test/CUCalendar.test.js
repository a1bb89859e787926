// Serves example/ through example/run, then checks the page's server side and, in jsdom, its calendars.
const { test, before, after } = require("node:test");
const assert = require("node:assert");
const { spawn } = require("node:child_process");
const { JSDOM } = require("jsdom");

const port = 8181, now = new Date(), pad = n => String(n).padStart(2, "0");
const yyyy = String(now.getFullYear()), mm = pad(now.getMonth() + 1), dd = pad(now.getDate());
let server, html;

before(async () => {
	server = spawn(__dirname + "/../example/run", { env: { ...process.env, PORT: port }, detached: true, stdio: ["ignore", "ignore", "inherit"] });
	for (let i = 0; i < 180 && !html; i++) {
		try {
			const r = await fetch(`http://127.0.0.1:${port}/Default.aspx`);
			if (r.ok) html = await r.text();
		} catch (e) {}
		if (!html) await new Promise(r => setTimeout(r, 1000));
	}
});
after(() => process.kill(-server.pid));

const page = () => new JSDOM(html, { runScripts: "dangerously" }).window;
const day = (panel, i) => [...panel.querySelectorAll("td[onclick]")].find(td => td.textContent == i);
const shown = panel => [...panel.querySelectorAll("select")].map(s => s.value);

test("the server fills each TextBox, binds its events and writes the script once", () => {
	const doc = new JSDOM(html).window.document, box = id => doc.getElementById(id);
	assert.deepEqual([box("Date1").value, box("Date2").value, box("Date3").value], [`${yyyy}-${mm}-${dd}`, `${dd}/${mm}/${yyyy}`, `${yyyy}-${mm}-${dd}`]);
	assert.deepEqual([box("Date1").getAttribute("onfocus"), box("Date1").getAttribute("onblur")], ["cal1.Show(this)", "cal1.Hidden()"]);
	assert.ok(!box("Date2").hasAttribute("onfocus") && !box("Date3").hasAttribute("onfocus") && !box("Date3").hasAttribute("onblur"));
	assert.match(box("Date2").getAttribute("style"), /height:0px;width:0px/);
	assert.match(html, /id="Date2"[^]*setTimeout\('cal2\.Show\(document\.getElementById\("Date2"\)\)',500\)/);
	assert.equal(html.split("function CUCalendar(").length, 2);
	assert.match(html, /cal2\.DateFormat = "<dd>\/<mm>\/<yyyy>";\s+cal2\.MinYear = "2000";\s+cal2\.MaxYear = "2030";\s+cal2\.MainColor = "#336699";\s+cal2\.Shadow = "#999999";\s+cal2\.Alpha = "90";/);
});

test("default calendar: focus opens the TextBox's month, a pick fills it and closes, blurs over the panel are ignored", () => {
	const w = page(), box = w.document.getElementById("Date1");
	box.value = "2024-02-10";
	box.focus();
	const panel = w.cal1.Panel;
	assert.deepEqual([panel.style.display, ...shown(panel)], ["block", "2024", "2"]);
	day(panel, 29).dispatchEvent(new w.MouseEvent("mouseover", { bubbles: true }));
	box.blur();
	assert.equal(panel.style.display, "block");
	day(panel, 29).click();
	assert.deepEqual([box.value, panel.style.display], ["2024-02-29", "none"]);
	box.value = "2024-2-30";
	box.focus();
	assert.deepEqual(shown(panel), [yyyy, String(+mm)]);
	box.blur();
	assert.equal(panel.style.display, "none");
	w.close();
});

test("expand calendar: shown unfocused, its years run MinYear to MaxYear, a pick writes dd/MM/yyyy and stays", async () => {
	const w = page(), box = w.document.getElementById("Date2");
	await new Promise(r => setTimeout(r, 700));
	const panel = w.cal2.Panel, years = panel.querySelector("select");
	assert.equal(panel.style.display, "block");
	assert.deepEqual([years.options[0].text, years.options[years.options.length - 1].text], ["2000", "2030"]);
	const month = panel.querySelectorAll("select")[1];
	month.value = "4";
	month.dispatchEvent(new w.Event("change"));
	assert.equal(panel.querySelectorAll("td[onclick]").length, 30);
	day(panel, 5).click();
	assert.deepEqual([box.value, panel.style.display], [`05/04/${Math.min(Math.max(+yyyy, 2000), 2030)}`, "block"]);
	w.close();
});

test("clicked calendar: the page's own button opens it and a pick fills its TextBox", () => {
	const w = page(), box = w.document.getElementById("Date3");
	w.document.getElementById("Open3").click();
	const panel = w.cal3.Panel;
	assert.equal(panel.style.display, "block");
	day(panel, 1).click();
	assert.deepEqual([box.value, panel.style.display], [`${yyyy}-${mm}-01`, "none"]);
	w.close();
});
