// The grid of the Supplier list pages, in plain JavaScript. It reads the JSON of
// SupplierController's GridData and GridDataWithFilters ({total, page, records, rows: [{i, cell}]})
// and pages and sorts through it; options.decorate(cell, row) fills a last cell of each row.
"use strict";

const supplierColumns = ["SupplierID", "CompanyName", "ContactName", "ContactTitle", "Address", "City",
  "Region1", "PostalCode", "Country", "Phone", "Fax", "HomePage"];

function addButton(parent, text, onclick, disabled) {
  const button = document.createElement("button");
  button.type = "button";
  button.textContent = text;
  button.onclick = onclick;
  button.disabled = !!disabled;
  parent.append(button, " ");
  return button;
}

// A label and an input named after each column.
function addInputs(parent, columns) {
  columns.forEach(column => {
    const label = document.createElement("label");
    const input = document.createElement("input");
    input.name = column;
    label.append(column + " ", input, " ");
    parent.append(label);
  });
}

// Posts the fields as a form; a refusal is shown.
async function postForm(url, fields) {
  const response = await fetch(url, { method: "POST", body: new URLSearchParams(fields) });
  if (!response.ok) alert("Refused: " + response.status + " " + await response.text());
  return response;
}

function supplierGrid(table, options) {
  const grid = { page: 1, total: 0, sidx: "SupplierID", sord: "asc", rows: options.rows || 10 };
  const head = table.createTHead().insertRow();
  supplierColumns.forEach(column => {
    const th = document.createElement("th");
    th.textContent = column;
    th.title = "Sort";
    th.onclick = () => {
      grid.sord = grid.sidx === column && grid.sord === "asc" ? "desc" : "asc";
      grid.sidx = column;
      grid.load(1);
    };
    head.append(th);
  });
  if (options.decorate) head.append(document.createElement("th"));
  const body = table.createTBody();
  const pager = document.createElement("p");
  table.after(pager);

  // Shows the page; with append, adds its rows under those already shown.
  grid.load = async (page, append) => {
    const query = new URLSearchParams({ sidx: grid.sidx, sord: grid.sord, page: page, rows: grid.rows });
    if (options.filters) query.set("filters", JSON.stringify(options.filters()));
    const data = await (await fetch(options.url + "?" + query)).json();
    grid.page = data.page;
    grid.total = data.total;
    if (!append) body.replaceChildren();
    (data.rows || []).forEach(row => {
      const tr = body.insertRow();
      row.cell.forEach(value => { tr.insertCell().textContent = value ?? ""; });
      if (options.decorate) options.decorate(tr.insertCell(), row);
    });
    pager.textContent = "Page " + data.page + " of " + data.total + " (" + data.records + " records) ";
    if (!options.scroll) {
      addButton(pager, "Previous", () => grid.load(grid.page - 1), grid.page <= 1);
      addButton(pager, "Next", () => grid.load(grid.page + 1), grid.page >= grid.total);
    }
  };
  return grid;
}
